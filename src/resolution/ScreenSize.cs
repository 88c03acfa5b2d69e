using System.Drawing;
using System.Windows.Forms;

namespace resolution
{
    /// <summary>
    /// VGA (480 幅) で作った画面を QVGA (240 幅) に合わせる
    /// </summary>
    public class ScreenSize
    {
        public static void VGAtoQVGA(Form form)
        {
            form.ClientSize = new Size(form.ClientSize.Width / 2, form.ClientSize.Height / 2);
            form.Font = new Font(form.Font.FontFamily, form.Font.Size / 2, form.Font.Style);
            foreach (Control control in form.Controls)
            {
                scale(control);
            }
        }

        // 位置・サイズ・フォントを半分にする（子コントロールも）
        private static void scale(Control control)
        {
            control.Location = new Point(control.Location.X / 2, control.Location.Y / 2);
            control.Size = new Size(control.Size.Width / 2, control.Size.Height / 2);
            control.Font = new Font(control.Font.FontFamily, control.Font.Size / 2, control.Font.Style);
            foreach (Control child in control.Controls)
            {
                scale(child);
            }
        }
    }
}
