/*
 * Shows a white side panel listing six wizard steps, each as a number label and a description
 * label that share a Tag string from "1" to "6". Callers move the highlight through Stepvalue or
 * SetStepValue, which bolds the labels whose Tag matches the step and sets every other tagged
 * label to regular. The current step is held in one field that starts at 1.
 */
#region Using Directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Gui.Wizard {
    /// <summary>
    /// Step 1 starts bold in the designer to match the initial _stepvalue of 1.
    /// </summary>
    public class WizardSideBar : UserControl {
        private Label LblStep1;
        private Label LblStep1Desc;
        private Label LblStep2;
        private Label LblStep2Desc;
        private Label LblStep3;
        private Label LblStep3Desc;
        private Label LblStep4;
        private Label LblStep4Desc;
        private Label LblStep5;
        private Label LblStep5Desc;
        private Label LblStep6;
        private Label LblStep6Desc;
        /// <summary>
        /// Only SetStepValue writes this field, and always with a value in 1..6.
        /// </summary>
        private int _stepvalue = 1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        public WizardSideBar() {
            InitializeComponent();
        }

        /// <summary>
        /// For example, setting 3 bolds LblStep3 and LblStep3Desc and turns the step 1 pair back to
        /// regular.
        /// </summary>
        public int Stepvalue {
            get { return _stepvalue; }
            set { SetStepValue(value); }
        }

        /// <summary>
        /// Sets which step in the wizard should be displayed as current
        /// </summary>
        public void SetStepValue(int StepValue) {
            // Any value outside 1..6 (0, negatives, 7 and up) is treated as step 1, so the control
            // never shows no step as current.
            StepValue = StepValue > 6 || StepValue < 1 ? 1 : StepValue;

            // Labels are matched by Tag, not by name: each step and its description share the same
            // Tag text, so both turn bold together. A label added without a Tag is left alone.
            foreach (Control C in Controls)
                if (C is Label)
                    if (C.Tag != null)
                        if (C.Tag.ToString() != StepValue.ToString())
                            C.Font = new Font(C.Font,
                                FontStyle.Regular);
                        else
                            C.Font = new Font(C.Font,
                                FontStyle.Bold);

            // Stored after clamping, so Stepvalue reads back 1 after an out-of-range set.
            _stepvalue = StepValue;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            // The base call also disposes the labels, because they were added to Controls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the step 1 pair gets an explicit bold font; the other labels inherit the control's
        /// regular Tahoma font. Any Tag renamed here must still compare equal to a step number's
        /// ToString().
        /// </summary>
        private void InitializeComponent() {
            LblStep1 = new Label();
            LblStep1Desc = new Label();
            LblStep2 = new Label();
            LblStep2Desc = new Label();
            LblStep3 = new Label();
            LblStep3Desc = new Label();
            LblStep4 = new Label();
            LblStep4Desc = new Label();
            LblStep5 = new Label();
            LblStep5Desc = new Label();
            LblStep6 = new Label();
            LblStep6Desc = new Label();
            SuspendLayout();
            // 
            // LblStep1
            // 
            LblStep1.AutoSize = true;
            LblStep1.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            LblStep1.Location = new Point(12, 15);
            LblStep1.Name = "LblStep1";
            LblStep1.Size = new Size(50, 16);
            LblStep1.TabIndex = 0;
            LblStep1.Tag = "1";
            LblStep1.Text = "Step 1";
            // 
            // LblStep1Desc
            // 
            LblStep1Desc.AutoSize = true;
            LblStep1Desc.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
            LblStep1Desc.Location = new Point(12, 30);
            LblStep1Desc.Name = "LblStep1Desc";
            LblStep1Desc.Size = new Size(52, 16);
            LblStep1Desc.TabIndex = 1;
            LblStep1Desc.Tag = "1";
            LblStep1Desc.Text = "Locate";
            // 
            // LblStep2
            // 
            LblStep2.AutoSize = true;
            LblStep2.Location = new Point(12, 58);
            LblStep2.Name = "LblStep2";
            LblStep2.Size = new Size(45, 16);
            LblStep2.TabIndex = 2;
            LblStep2.Tag = "2";
            LblStep2.Text = "Step 2";
            // 
            // LblStep2Desc
            // 
            LblStep2Desc.AutoSize = true;
            LblStep2Desc.Location = new Point(12, 73);
            LblStep2Desc.Name = "LblStep2Desc";
            LblStep2Desc.Size = new Size(48, 16);
            LblStep2Desc.TabIndex = 3;
            LblStep2Desc.Tag = "2";
            LblStep2Desc.Text = "Publish";
            // 
            // LblStep3
            // 
            LblStep3.AutoSize = true;
            LblStep3.Location = new Point(12, 106);
            LblStep3.Name = "LblStep3";
            LblStep3.Size = new Size(45, 16);
            LblStep3.TabIndex = 4;
            LblStep3.Tag = "3";
            LblStep3.Text = "Step 3";
            // 
            // LblStep3Desc
            // 
            LblStep3Desc.AutoSize = true;
            LblStep3Desc.Location = new Point(12, 121);
            LblStep3Desc.Name = "LblStep3Desc";
            LblStep3Desc.Size = new Size(69, 16);
            LblStep3Desc.TabIndex = 5;
            LblStep3Desc.Tag = "3";
            LblStep3Desc.Text = "Categorise";
            // 
            // LblStep4
            // 
            LblStep4.AutoSize = true;
            LblStep4.Location = new Point(12, 154);
            LblStep4.Name = "LblStep4";
            LblStep4.Size = new Size(45, 16);
            LblStep4.TabIndex = 6;
            LblStep4.Tag = "4";
            LblStep4.Text = "Step 4";
            // 
            // LblStep4Desc
            // 
            LblStep4Desc.AutoSize = true;
            LblStep4Desc.Location = new Point(12, 169);
            LblStep4Desc.Name = "LblStep4Desc";
            LblStep4Desc.Size = new Size(57, 16);
            LblStep4Desc.TabIndex = 7;
            LblStep4Desc.Tag = "4";
            LblStep4Desc.Text = "Describe";
            // 
            // LblStep5
            // 
            LblStep5.AutoSize = true;
            LblStep5.Location = new Point(12, 202);
            LblStep5.Name = "LblStep5";
            LblStep5.Size = new Size(45, 16);
            LblStep5.TabIndex = 8;
            LblStep5.Tag = "5";
            LblStep5.Text = "Step 5";
            // 
            // LblStep5Desc
            // 
            LblStep5Desc.AutoSize = true;
            LblStep5Desc.Location = new Point(12, 216);
            LblStep5Desc.Name = "LblStep5Desc";
            LblStep5Desc.Size = new Size(30, 16);
            LblStep5Desc.TabIndex = 9;
            LblStep5Desc.Tag = "5";
            LblStep5Desc.Text = "Tag";
            // 
            // LblStep6
            // 
            LblStep6.AutoSize = true;
            LblStep6.Location = new Point(12, 250);
            LblStep6.Name = "LblStep6";
            LblStep6.Size = new Size(45, 16);
            LblStep6.TabIndex = 10;
            LblStep6.Tag = "6";
            LblStep6.Text = "Step 6";
            // 
            // LblStep6Desc
            // 
            LblStep6Desc.AutoSize = true;
            LblStep6Desc.Location = new Point(12, 265);
            LblStep6Desc.Name = "LblStep6Desc";
            LblStep6Desc.Size = new Size(63, 16);
            LblStep6Desc.TabIndex = 11;
            LblStep6Desc.Tag = "6";
            LblStep6Desc.Text = "Summary";
            // 
            // WizardSideBar
            // 
            AutoScaleDimensions = new SizeF(7F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(LblStep6Desc);
            Controls.Add(LblStep6);
            Controls.Add(LblStep5Desc);
            Controls.Add(LblStep5);
            Controls.Add(LblStep4Desc);
            Controls.Add(LblStep4);
            Controls.Add(LblStep3Desc);
            Controls.Add(LblStep3);
            Controls.Add(LblStep2Desc);
            Controls.Add(LblStep2);
            Controls.Add(LblStep1Desc);
            Controls.Add(LblStep1);
            Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (0)));
            Margin = new Padding(3, 4, 3, 4);
            Name = "WizardSideBar";
            Size = new Size(112, 300);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
