// Stand-in for the Xft weapon-trail plug-in (Xffect): XWeaponTrail; the trail is drawn, so only its switches are kept.
using UnityEngine;

namespace Xft
{
    public class XWeaponTrail : MonoBehaviour
    {
        public Transform PointStart, PointEnd;
        public Material MyMaterial;

        public void Init() { }
        public void Activate() { enabled = true; }
        public void Deactivate() { enabled = false; }
    }
}
