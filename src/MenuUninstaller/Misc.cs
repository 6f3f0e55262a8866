/*
 * Builds a modal prompt with a label, a text box and two buttons, shows it, and returns the
 * button's DialogResult. The edited text goes back through the ref parameter.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace MenuUninstaller
{
    public class Misc
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox();
            Button buttonOk = new Button();
            Button buttonCancel = new Button();
            form.Text = title;
            label.Text = promptText;
            // The text box starts with the caller's current value, so it acts as the default
            // answer.
            textBox.Text = value;
            buttonOk.Text = StringLookup.LocalizedStrings.qrp8QdB3yf(15466);
            buttonCancel.Text = StringLookup.LocalizedStrings.qrp8QdB3yf(15474);
            // With a DialogResult set, a click on either button closes the modal form with that
            // result, so no click handlers are needed.
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            label.SetBounds(9, 15, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);
            label.AutoSize = true;
            label.ForeColor = Color.White;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOk.ForeColor = Color.White;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.ForeColor = Color.White;
            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            // Width becomes the larger of 300 and ten pixels past the label's right edge,
            // replacing the earlier 396. A label ending at 450 gives 460; a short prompt gives
            // 300.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // Enter triggers OK and Esc triggers Cancel.
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;
            form.BackColor = Color.FromArgb(64, 77, 108);
            DialogResult dialogResult = form.ShowDialog();
            // The text is copied back on Cancel as well, so callers must check the result before
            // using value.
            value = textBox.Text;
            form.Dispose();
            return dialogResult;
        }
    }
}
