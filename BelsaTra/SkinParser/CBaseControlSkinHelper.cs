/*
 * Holds what every control skin helper shares: the sdf, cmp and section names, a coordinate
 * adjustment, the skin, and the meaning builder for that section. The builder is fetched once at
 * construction.
 */
namespace BelsaTra.SkinParser
{
    public class CBaseControlSkinHelper
    {
        public string m_sdfName;
        public string m_cmpName;
        public string m_sectionName;
        public BelsaTra.Types.XYType m_xyCoordAdjust;
        public BelsaTra.SkinParser.CSkin m_skin;
        public BelsaTra.SkinParser.CMeaningBuilder m_mb;
        public CBaseControlSkinHelper(string sdf, string cmp, string section, BelsaTra.Types.XYType xyCoordAdjust, BelsaTra.SkinParser.CSkin skin)
            : base()
        {
            this.m_sdfName = sdf;
            this.m_cmpName = cmp;
            this.m_sectionName = section;
            this.m_xyCoordAdjust = xyCoordAdjust;
            this.m_skin = skin;

            // skin must be non-null. The list box and text block helpers check m_mb for null
            // before reading it.
            this.m_mb = skin.GetSkinParser().GetMeaningfulSection(sdf, section);
        }
    }
}
