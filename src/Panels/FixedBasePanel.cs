/*
 * Keeps a panel aligned with the engine's layout: after load, each size-change event copies the
 * reported rectangle straight into the panel's bounds.
 */
using ICS;
using System;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public class FixedBasePanel : BasePanel
    {
        protected override void OnLoad(EventArgs e)
        {
            // The subscription starts at load, so size changes raised before then are not applied.
            Program.Engine.OnSizeChanged += Engine_OnSizeChanged;
            base.OnLoad(e);
        }

        private void Engine_OnSizeChanged(object sender, SizeEventArgs e)
        {
            Left = e.Rectangle.Left;
            Top = e.Rectangle.Top;
            Width = e.Rectangle.Width;
            Height = e.Rectangle.Height;
        }
    }
}
