/*
 * Carries the text of a dragged list item and whether it is the "all" entry, both fixed by the
 * constructor and read-only afterwards.
 */
using System;
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    public class IxdavoListBoxDragEventArgs : EventArgs
    {
        private bool _isAll;
        private string _name = string.Empty;

        public IxdavoListBoxDragEventArgs(string name, bool isAll)
        {
            this._name = name;
            this._isAll = isAll;
        }
        public string Name
        {
            get
            {
                return this._name;
            }
        }
        public bool IsAll
        {
            get
            {
                return this._isAll;
            }
        }
    }
}
