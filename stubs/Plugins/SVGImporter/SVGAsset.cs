// Stand-in for SVG Importer: an imported vector graphic asset (its content is not needed here).
using UnityEngine;

namespace SVGImporter
{
    public class SVGAsset : ScriptableObject
    {
    }
}
