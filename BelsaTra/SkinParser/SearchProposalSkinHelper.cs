/*
 * Skins a search-proposal user control. If its section is unused, the control is hidden. Otherwise
 * its size and position are set through CSkin, and its child elements named infoText and listBox
 * are skinned with the sections given by the infotextbox and listbox entries.
 */
using System.Windows;
using System.Windows.Controls;
using BelsaTra.RSControls;

namespace BelsaTra.SkinParser
{
    internal class SearchProposalSkinHelper : CBaseControlSkinHelper
    {
        public SearchProposalSkinHelper(SearchProposalUserControl control, string sdf, string cmp, string section, Types.XYType xyAdjust, CSkin skin)
            : base(sdf, cmp, section, xyAdjust, skin)
        {
            this.searchProposal = control;
        }

        public bool Skin()
        {
            bool success = true;
            if (m_mb.IsNotUsed())
            {
                this.searchProposal.Visibility = Visibility.Collapsed;
                return success;
            }
            this.m_skin.SetSizeAndPosition(this.searchProposal, this.m_sdfName, this.m_cmpName, this.m_sectionName, this.m_xyCoordAdjust);


            // infoTextBox
            string infoTextBox = this.m_mb.GetText("infotextbox");
            // The as cast gives null when no element of that name and type exists; the value is
            // passed on unchanged.
            InfoTextBox infoText = searchProposal.FindName("infoText") as InfoTextBox;
            success = this.m_skin.MakeInfoTextBox(infoText, this.m_sdfName, this.m_cmpName, infoTextBox, null);

            // listBox
            string listBox = this.m_mb.GetText("listbox");
            ListBox list = searchProposal.FindName("listBox") as ListBox;
            // The list box is skinned even if the info text box failed, and &= makes the result
            // true only when both calls succeed.
            success &= this.m_skin.MakeListBox(list, this.m_sdfName, this.m_cmpName, listBox, null);
            return success;
        }

        // Member vars
        private SearchProposalUserControl searchProposal;
    }
}
