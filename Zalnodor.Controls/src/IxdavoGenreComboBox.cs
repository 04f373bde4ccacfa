using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    /// <summary>
    /// Combo box listing genre names.
    /// </summary>
    public class IxdavoGenreComboBox : ComboBox
    {
        /// <summary>
        /// Fills the list with the standard genre names, then the extra names not already in it.
        /// </summary>
        /// <param name="genreList">standard genre names</param>
        /// <param name="addGenreNameList">extra genre names</param>
        public void InitializeGenreList(List<string> genreList, List<string> addGenreNameList)
        {
            this.BeginUpdate();
            this.Items.Clear();
            foreach (string genre in genreList)
            {
                this.Items.Add(genre);
            }
            if (addGenreNameList != null)
            {
                foreach (string genre in addGenreNameList)
                {
                    if (!this.Items.Contains(genre))
                    {
                        this.Items.Add(genre);
                    }
                }
            }
            this.EndUpdate();
        }
    }
}
