/*
 * Design-time behaviour for a control that lets it be moved on the design surface but shows no
 * resize handles.
 */
using System.Windows.Forms.Design;
namespace CadastralIndex.Panels
{
    class MyControlDesigner : ControlDesigner
    {
        private MyControlDesigner()
        {
            AutoResizeHandles = false;
        }
        public override SelectionRules SelectionRules
        {
            get
            {
                return SelectionRules.Moveable;
            }
        }
    }
}
