/*
 * Skins a composite info text box from one section that names further sections. It sets the
 * overall size and position, then skins the inner edit box and the gray message box with the text
 * box helper. It reads an alarming-state colour from the edit box's section, decides whether an X
 * button is shown and skins it, and sets the empty-box text. Alarming state is switched off while
 * skinning and restored after a full success.
 */
namespace BelsaTra.SkinParser
{
    internal class InfoTextBoxSkinHelper : BelsaTra.SkinParser.CBaseControlSkinHelper
    {
        private BelsaTra.RSControls.InfoTextBox m_infoText;
        public InfoTextBoxSkinHelper(BelsaTra.RSControls.InfoTextBox infoText, string sdf, string cmp, string section, BelsaTra.Types.XYType xyCoordAdjust, BelsaTra.SkinParser.CSkin skin)
            : base(sdf, cmp, section, xyCoordAdjust, skin)
        {
            m_infoText = infoText;
        }
        public bool SkinInfoTextBox()
        {
            bool oldAlarmingState = m_infoText.AlarmingState;

            // The state is turned off before any skinning.
            m_infoText.AlarmingState = false;
            m_skin.SetSizeAndPosition(m_infoText, m_sdfName, m_cmpName, m_sectionName, m_xyCoordAdjust);
            string sectionName = m_mb.GetText("key_edit");

            // Inner controls get a zero adjustment, so the positions in their sections are used as
            // written.
            BelsaTra.SkinParser.CTextBoxSkinHelper tbsh = new BelsaTra.SkinParser.CTextBoxSkinHelper(m_infoText.TextBoxControl, m_sdfName, m_cmpName, sectionName, new BelsaTra.Types.XYType(0, 0), m_skin);
            if (!tbsh.SkinTextBox())
                return false;

            BelsaTra.SkinParser.CMeaningBuilder mb2 = m_skin.GetSkinParser().GetMeaningfulSection(m_sdfName, sectionName);
            // The three strings go through Convert.ToByte, so a non-numeric value or one above 255
            // throws out of this method.
            System.Collections.Generic.List<string> strColors = mb2.Get3Strings("color_alarming_state");
            if (strColors != null)
                m_infoText.SetAlarmingStateColor(System.Windows.Media.Color.FromRgb(System.Convert.ToByte(strColors[0]), System.Convert.ToByte(strColors[1]), System.Convert.ToByte(strColors[2])));

            sectionName = m_mb.GetText("key_edit_gray");
            tbsh = new BelsaTra.SkinParser.CTextBoxSkinHelper(m_infoText.TextMessageControl, m_sdfName, m_cmpName, sectionName, new BelsaTra.Types.XYType(0, 0), m_skin);
            if (!tbsh.SkinTextBox())
                return false;

            // "0" hides the X button, any other non-empty value shows it, and a missing value
            // keeps the control's current setting.
            sectionName = m_mb.GetText("show_x_button");
            if (sectionName != null && sectionName != string.Empty)
            {
                if (sectionName == "0")
                    m_infoText.HasXButton = false;
                else
                    m_infoText.HasXButton = true;
            }

            sectionName = m_mb.GetText("key_button");
            // The button is skinned only when it is shown. The && stops MakeSimpleButton from
            // running otherwise.
            if (m_infoText.HasXButton && !m_skin.MakeSimpleButton(m_infoText.ButtonControl, m_sdfName, m_cmpName, sectionName, new BelsaTra.Types.XYType(0, 0)))
                return false;

            sectionName = m_mb.GetText("text_empty_edit");
            // A missing or empty text_empty_edit keeps the box's existing TextBoxInfo.
            if (sectionName != null && sectionName != string.Empty)
                m_infoText.TextBoxInfo = sectionName;

            m_infoText.AlarmingState = oldAlarmingState;

            return true;
        }
    }
}
