/*
 * One selectable message row: a checkbox beside a wrapped label. SetInfo records the message id
 * and the text before any '#', plus an optional name after it. It inserts a line break before or
 * inside the text and sizes the row to one, two or three lines by text length. The other members
 * only store values or pass through to the checkbox and label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ControlLib.com
{
    public class SingleSelecter : UserControl
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkInfo = new System.Windows.Forms.CheckBox();
            this.lblFromUser = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkInfo
            // 
            this.chkInfo.AutoSize = true;
            this.chkInfo.Location = new System.Drawing.Point(3, 15);
            this.chkInfo.Name = "chkInfo";
            this.chkInfo.Size = new System.Drawing.Size(15, 14);
            this.chkInfo.TabIndex = 0;
            this.chkInfo.UseVisualStyleBackColor = true;
            // 
            // lblFromUser
            // 
            this.lblFromUser.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblFromUser.Location = new System.Drawing.Point(24, 0);
            this.lblFromUser.Name = "lblFromUser";
            this.lblFromUser.Size = new System.Drawing.Size(376, 43);
            this.lblFromUser.TabIndex = 5;
            this.lblFromUser.Click += new System.EventHandler(this.lblFromUser_Click);
            // 
            // SingleSelecter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblFromUser);
            this.Controls.Add(this.chkInfo);
            this.Name = "SingleSelecter";
            this.Size = new System.Drawing.Size(400, 50);
            this.Load += new System.EventHandler(this.SingleSelecter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #endregion

        private CheckBox chkInfo;
        private Label lblFromUser;

        public SingleSelecter()
        {
            InitializeComponent();
        }

        private int m_MessageId = 0;
        private string m_DllName = "";
        private int m_SenderName = 0;
        /// <summary>
        /// strInfo must hold at least one character other than '#'; otherwise sParts is empty and
        /// sParts[0] throws. When there is no second part, m_DllName keeps its previous value, and
        /// "无" as the second part clears it.
        /// </summary>
        public void SetInfo(int MessageId, string strInfo)
        {
            m_MessageId = MessageId;
            string[] sParts = strInfo.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
            if (sParts.Length > 1)
                m_DllName = sParts[1].Trim() == "无" ? "" : sParts[1].Trim();
            strInfo = sParts[0].Trim();
            // A ■ in the middle gets a line break before it. A ■ at the start instead puts the
            // break after a colon found within the first seven characters; for example, "■ab:cd"
            // becomes "■ab:\ncd".
            int index = strInfo.IndexOf("■");
            if (index == 0)
            {
                // From here on, index holds the colon position, so any colon, even one past the
                // seventh character, selects the taller layouts below.
                index = strInfo.IndexOf(":");
                if (index <= 6 && index > -1)
                    strInfo = strInfo.Insert(index + 1, "\n");
            }
            else if (index > 0)
            {
                strInfo = strInfo.Insert(index, "\n");
            }
            if (index == -1)
                index = 0;

            int len;
            // The heights assume about 26 characters per line, with the text before the break
            // counted separately. For example, "abc■xyz" breaks at 3, and its length of 8 is not
            // above 29, so the row is 40 high.
            if (index > 0)
            {
                if (strInfo.Length > 26 + index)//当每行文字超过半行时
                {
                    lblFromUser.Height = len = 55;
                    this.Height = len;
                }
                else
                {
                    lblFromUser.Height = len = 40;
                    this.Height = len;
                }
            }
            else
            {
                if (strInfo.Length > 26)//当每行文字超过半行时
                {
                    lblFromUser.Height = len = 40;
                    this.Height = len;
                }
                else
                {
                    lblFromUser.Height = len = 20;
                    this.Height = len;
                    // Only the single-line layout moves the checkbox to the top, to match the
                    // 20-pixel row.
                    chkInfo.Top = 0;
                }
            }
            lblFromUser.Text = strInfo;
            this.Width = 400;
            lblFromUser.Width = 380;
            // A non-empty name turns the message text red.
            if (m_DllName != "")
                lblFromUser.ForeColor = Color.Red;
        }

        public int MessageId
        {
            get
            {
                return m_MessageId;
            }
            set
            {
                m_MessageId = value;
            }
        }

        public string DllName
        {
            get
            {
                return m_DllName;
            }
            set
            {
                m_DllName = value;
            }
        }

        public int SenderName
        {
            get
            {
                return m_SenderName;
            }
            set
            {
                m_SenderName = value;
            }
        }

        public bool Checked
        {
            get
            {
                return chkInfo.Checked;
            }
            set
            {
                chkInfo.Checked = value;
            }
        }

        private void SingleSelecter_Load(object sender, EventArgs e)
        {
        }

        public Label LblInfo
        {
            get
            {
                return this.lblFromUser;
            }
        }

        private bool m_Selected = false;
        public bool Selected
        {
            get
            {
                return m_Selected;
            }
            set
            {
                m_Selected = value;
            }
        }

        private void lblFromUser_Click(object sender, EventArgs e)
        {
        }
    }
}
