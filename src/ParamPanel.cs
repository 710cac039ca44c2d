/*
 * Builds one row of a parameter editor from an XML node and writes user edits straight back into
 * that node. The node's local name picks the editor: a check box for booleans, File/Copy/Paste
 * buttons with a size label for XML content, and a text box for anything else. The node is shared
 * with whoever supplied it, so changes appear in the caller's document at once.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;

namespace WS2Client
{
    class ParamPanel : System.Windows.Forms.Panel
    {
        ParamType mParamType;
        XmlNode node;
        Label lSize;

        /// <summary>
        /// The row index only sets vertical placement; the node is kept so every later event
        /// handler edits it in place.
        /// </summary>
        public ParamPanel(int row, XmlNode node)
        {
            this.node = node;
            // Matching is case-insensitive, so "booleanparam" is also accepted; a local name that
            // is not a ParamType member throws ArgumentException and no panel is built.
            mParamType = (ParamType)Enum.Parse(typeof(ParamType), node.LocalName, true);

            Label l = new Label();

            l.Location = new System.Drawing.Point(8, 1);
            l.Size = new System.Drawing.Size(150, 20);
            l.TabIndex = 0;
            // Requires a Name attribute on the node; without one the indexer returns null and this
            // line throws.
            l.Text = node.Attributes["Name"].InnerText + " [" + mParamType + "]";


            this.Controls.Add(l);

            switch (mParamType)
            {
                case ParamType.BooleanParam:
                    CheckBox cbox = new CheckBox();
                    cbox.Text="";
                    // Text that bool.Parse rejects, such as empty or "1", leaves the box unchecked
                    // without touching the node until the user toggles it.
                    try
                    {
                        cbox.Checked = bool.Parse (node.InnerText);
                    }
                    catch
                    {
                    }
                    cbox.Location = new System.Drawing.Point(208, 1);
                    cbox.Size = new System.Drawing.Size(50, 20);
                    cbox.TabIndex = 1;
                    cbox.CheckedChanged +=new System.EventHandler(checkBox_CheckedChanged);

                    this.Controls.Add(cbox);
                    break;
                // XML parameters carry markup rather than text, so they get load, copy and paste
                // actions instead of an inline editor.
                case ParamType.XmlParam:
                    Button b = new Button();
                    b.Location = new System.Drawing.Point(208, 1);
                    b.Size = new System.Drawing.Size(60, 20);
                    b.Text = "File";
                    b.TabIndex = 1;
                    b.Click += new System.EventHandler(button_Click);
                    this.Controls.Add(b);

                    b = new Button();
                    b.Location = new System.Drawing.Point(272, 1);
                    b.Size = new System.Drawing.Size(60, 20);
                    b.Text = "Copy";
                    b.TabIndex = 1;
                    b.Click += new System.EventHandler(buttonCopy_Click);
                    this.Controls.Add(b);

                    b = new Button();
                    b.Location = new System.Drawing.Point(336, 1);
                    b.Size = new System.Drawing.Size(60, 20);
                    b.Text = "Paste";
                    b.TabIndex = 1;
                    b.Click += new System.EventHandler(buttonPaste_Click);
                    this.Controls.Add(b);

                    lSize = new Label();
                    lSize.Location = new System.Drawing.Point(400, 1);
                    lSize.Size = new System.Drawing.Size(150, 20);
                    lSize.TabIndex = 0;
                    // The size is the character count of the node's inner markup, not a byte
                    // count.
                    lSize.Text = "size: " + node.InnerXml.Length;
                    this.Controls.Add(lSize);
                    break;

                default:

                    TextBox t = new TextBox();
                    t.Location = new System.Drawing.Point(208, 1);
                    t.Size = new System.Drawing.Size(200, 20);
                    t.Text = node.InnerText;
                    t.TabIndex = 1;
                    t.TextChanged +=new System.EventHandler(textBox_TextChanged);

                    this.Controls.Add(t);
                    break;
            }

            // Rows are stacked 30 pixels apart below an 8-pixel margin, e.g. row 2 sits at y = 8 +
            // 2 * 30 = 68.
            this.Location = new System.Drawing.Point(8, 8 + row * 30);
            this.Size = new System.Drawing.Size(500, 30);
        }


        private void button_Click(object sender, System.EventArgs e)
        {

            Stream myStream;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();

            openFileDialog1.InitialDirectory = "c:\\";
            openFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 preselects the "All files" entry.
            openFileDialog1.FilterIndex = 2;
            openFileDialog1.RestoreDirectory = true;

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if ((myStream = openFileDialog1.OpenFile()) != null)
                {
                    TextReader tr = new StreamReader(myStream);
                    try
                    {
                        XmlDocument d = new XmlDocument();
                        // Loading through XmlDocument means a malformed file throws before the node is
                        // touched. Only the root element is taken, so an XML declaration is left out.
                        d.Load(tr);
                        node.InnerXml = d.DocumentElement.OuterXml;
                    }
                    finally
                    {
                        tr.Close();
                        myStream.Close();
                    }
                }
            }



        }

        private void buttonCopy_Click(object sender, System.EventArgs e)
        {
            // Copies the node's inner markup as plain text.
            Clipboard.SetDataObject(node.InnerXml);

        }
        private void buttonPaste_Click(object sender, System.EventArgs e)
        {
            IDataObject d = Clipboard.GetDataObject();
            if (d.GetDataPresent(DataFormats.Text))
            {
                // Assigning InnerXml parses the clipboard text, so malformed markup throws here
                // and the size label below is not refreshed.
                node.InnerXml = (string)d.GetData(DataFormats.Text);
            }
            // lSize is only created for XmlParam rows, which are also the only rows that have a
            // Paste button.
            lSize.Text = "size: " + node.InnerXml.Length;

        }
        private void checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Writes "True" or "False", which bool.Parse in the constructor reads back when the
            // node is shown again.
            node.InnerText = ((CheckBox)sender).Checked.ToString();
        }
        private void textBox_TextChanged(object sender, System.EventArgs e)
        {
            // Runs on every keystroke, so the node always matches the text box contents.
            node.InnerText = ((TextBox)sender).Text;
        }



    }
}
