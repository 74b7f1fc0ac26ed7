// Stand-in for the ShatterToolkit plug-in (Gustav Olsson): ShatterTool; the pieces are meshes, so only the settings are kept.
using UnityEngine;

public class ShatterTool : MonoBehaviour
{
    public int generationLimit = 3, cuts = 2;
    public bool fillCut = true;

    public void Init(int generationLimit, int cuts, bool fillCut)
    {
        this.generationLimit = generationLimit;
        this.cuts = cuts;
        this.fillCut = fillCut;
    }

    public void Shatter(Vector3 point) { }
}
