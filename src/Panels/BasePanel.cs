/*
 * Opens one modeless viewer window for each image search result, switching to the UI thread first.
 * Window size and position come from saved settings when they are present, and otherwise from the
 * screen that holds this panel. UpdateDetails is a hook that derived panels override to refresh
 * themselves.
 */
using ICS;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CadastralIndex.Panels
{
    public class BasePanel : UserControl
    {
        public virtual void UpdateDetails()
        {
        }

        public void ShowImages(List<ImageSearchResult> results)
        {
            // When called from another thread, the call is re-posted to the UI thread with the
            // same list and this invocation returns, because the forms must be created there.
            if (InvokeRequired)
            {
                Invoke((ShowImagesDel)ShowImages, results);
                return;
            }

            foreach (var r in results)
            {
                var viewForm = new ViewForm();
                int left = ICS.Settings.ViewFormLeft;
                int top = ICS.Settings.ViewFormTop;
                int w = ICS.Settings.ViewFormWidth;
                int h = ICS.Settings.ViewFormHeight;
                if (w > 0 && h > 0)
                {
                    viewForm.Size = new Size(w, h);
                    // A saved position is used only when both coordinates are above zero, so a
                    // window saved at the screen's left or top edge opens at its default location.
                    if (left > 0 && top > 0)
                    {
                        viewForm.DesktopLocation = new Point(left, top);
                    }
                }
                else
                {
                    try
                    {
                        System.Drawing.Rectangle screenRect = Screen.FromControl(this).WorkingArea;
                        // With no saved size the window takes 80% of the working area and is
                        // centred: a 1920x1040 area gives 1536x832 at left 192, top 104. Any
                        // exception from the screen lookup is swallowed, which leaves the form at
                        // its default size.
                        viewForm.Width = (int)(screenRect.Width * 0.8f);
                        viewForm.Height = (int)(screenRect.Height * 0.8f);
                        viewForm.Left = screenRect.Left + (screenRect.Width - viewForm.Width) / 2;
                        viewForm.Top = screenRect.Top + (screenRect.Height - viewForm.Height) / 2;
                    }
                    catch
                    {
                    }
                }
                viewForm.Image = new Bitmap(r.ImageStream);

                viewForm.DocumentName = r.Sheet.Name;
                viewForm.Show();
            }
        }

        private delegate void ShowImagesDel(List<ImageSearchResult> results);
    }


}
