/*
 * Six text boxes map by index onto NAMES and onto the word order of the DTO, laid out as a0 to a2
 * in one column and b0 to b2 in the next. Setting Coefficients writes each word as eight hex
 * digits and keeps a copy in _last. Reading parses every box, falls back box by box to _last, then
 * stores the result there.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dsp
{
    /// <summary>
    /// Edits the six coefficients of a biquad section as hexadecimal words, in a group box whose
    /// caption is Title. Reading Coefficients parses the boxes; a box that holds no hex number
    /// keeps the value last set.
    /// </summary>
    public class BiQuadCoefficientsControl : UserControl
    {
        private GroupBox _group;
        private TextBox[] _boxes;
        private static readonly string[] NAMES = { "a0", "a1", "a2", "b0", "b1", "b2" };
        private BiQuadCoefficientsDTO _last = new BiQuadCoefficientsDTO();

        public string Title
        {
            get { return _group.Text; }
            set { _group.Text = value; }
        }

        public BiQuadCoefficientsDTO Coefficients
        {
            get
            {
                // Seeded from _last: if a1's box holds "zz", a1 keeps its previous word, while
                // "1A" gives 0x1A, that is 26.
                uint[] v = { _last.a0, _last.a1, _last.a2, _last.b0, _last.b1, _last.b2 };
                for (int i = 0; i < _boxes.Length; i++)
                {
                    uint parsed;
                    // HexNumber accepts bare hex digits with surrounding spaces, so a "0x" prefix
                    // makes the parse fail and the old word stays.
                    if (uint.TryParse(_boxes[i].Text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out parsed))
                        v[i] = parsed;
                }
                // The parsed words become the fallback for the next read; the caller gets a
                // separate instance, so changing it leaves _last untouched.
                _last = new BiQuadCoefficientsDTO(v[0], v[1], v[2], v[3], v[4], v[5]);
                return new BiQuadCoefficientsDTO(v[0], v[1], v[2], v[3], v[4], v[5]);
            }
            set
            {
                // A null value resets the control to a0 = 1 and the other words 0.
                BiQuadCoefficientsDTO c = value ?? new BiQuadCoefficientsDTO();
                _last = new BiQuadCoefficientsDTO(c.a0, c.a1, c.a2, c.b0, c.b1, c.b2);
                uint[] v = { c.a0, c.a1, c.a2, c.b0, c.b1, c.b2 };
                for (int i = 0; i < _boxes.Length; i++)
                    _boxes[i].Text = v[i].ToString("X8");
            }
        }

        public BiQuadCoefficientsControl()
        {
            _group = new GroupBox();
            _group.Dock = DockStyle.Fill;
            _group.Text = "BiQuad coefficients";
            Controls.Add(_group);

            _boxes = new TextBox[NAMES.Length];
            for (int i = 0; i < NAMES.Length; i++)
            {
                // Index 4 (b1) gives column 1, row 1: the label lands at (100, 46) and the box at
                // (120, 43).
                int col = i / 3;
                int row = i % 3;
                Label label = new Label();
                label.Text = NAMES[i];
                label.AutoSize = false;
                label.Location = new Point(6 + col * 94, 21 + row * 25);
                label.Size = new Size(20, 20);
                _group.Controls.Add(label);

                TextBox box = new TextBox();
                box.Name = "textBox_" + NAMES[i];
                box.Location = new Point(26 + col * 94, 18 + row * 25);
                box.Size = new Size(68, 20);
                box.MaxLength = 8;
                _group.Controls.Add(box);
                _boxes[i] = box;
            }
            Size = new Size(196, 100);
            // Fills the boxes from the default words in _last.
            Coefficients = _last;
        }
    }
}
