/*
 * A status strip that differs from StatusStrip only in owning a component container, which the
 * constructor creates and Dispose releases along with the control.
 */
using System.Windows.Forms;

namespace Zalnodor.Controls
{
    public class IxdavoStatusStrip : StatusStrip
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// constructor
        /// </summary>
        public IxdavoStatusStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose call, not from finalization,
            // because managed objects may already be collected at that point.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initialize component
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
