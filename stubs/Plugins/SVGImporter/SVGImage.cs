// Stand-in for SVG Importer: a UI graphic showing an SVGAsset (held, not drawn).
using UnityEngine.UI;

namespace SVGImporter
{
    public class SVGImage : MaskableGraphic
    {
        public SVGAsset vectorGraphics { get; set; }
    }
}
