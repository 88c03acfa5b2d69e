using System.Drawing;
using System.Windows.Forms;

namespace SCAN.lib
{
    public delegate void PaintEventHandler(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight);

    /// <summary>
    /// セルの描画を OnPaint イベントに任せるテキスト列
    /// </summary>
    public class DataGridTextBoxColumnStyle : DataGridTextBoxColumn
    {
        public event PaintEventHandler OnPaint;

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            if (OnPaint != null)
            {
                OnPaint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
            else
            {
                base.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
            }
        }
    }
}
