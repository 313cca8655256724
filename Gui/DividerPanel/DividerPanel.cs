using System.Windows.Forms;

namespace Gui.DividerPanel {
    /// <summary>
    /// A Panel that draws a 3D border, in Border3DStyle, on the sides given by BorderSide.
    /// </summary>
    public class DividerPanel : Panel {
        private Border3DStyle _border3DStyle = Border3DStyle.Etched;
        private Border3DSide _borderSide = Border3DSide.All;

        public Border3DStyle Border3DStyle {
            get { return _border3DStyle; }
            set { _border3DStyle = value; Invalidate(); }
        }

        public Border3DSide BorderSide {
            get { return _borderSide; }
            set { _borderSide = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, _border3DStyle, _borderSide);
        }
    }
}
