/*
 * An empty class whose only member is a parameterless constructor.
 */
using UnityEngine;

namespace CookieManagerSpace 
{ 
	public class ILogModule 
	{
        public ILogModule()
        {

        }
    }
}
