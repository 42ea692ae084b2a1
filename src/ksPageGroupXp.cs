/*
 * Shows goods from a DataTable as a paged grid of up to eight buttons, four per row in two rows,
 * inside a docked panel. BindGoodsItemEx has to run first: it creates the eight hidden
 * KsGoodsButtonXP slots, tags each with its slot index and wires their clicks. BindGoodsItemXP
 * then resets paging and fills the slots from DataSource, and NextGoodsPageXp and PreGoodsPageXp
 * move forward or back; all three share iCurrentID and iTag. A click sends the row's KeyField
 * value and Flag to the host form's ItemClick, and BindItemAmount writes quantity times unit price
 * on every slot.
 */
namespace ControlLib
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using BaseLib;
    using ControlLib.Properties;
    public class ksPageGroupXp : UserControl
    {
        /// <summary>
        /// Size given to each button built by AddGoodsItemEx; with the 1×1 default the slots are
        /// tiny unless the host sets this before BindGoodsItemEx.
        /// </summary>
        public Size childBtnSize = new Size(1, 1);
        private IContainer components = null;
        /// <summary>
        /// Column copied into each button's Tag, so its value is what ItemClick receives on a
        /// click.
        /// </summary>
        private string _keyfield = "UID";
        private string _namefield = "FName";
        private Panel gbContent;
        private DataTable _dtsorce = null;
        /// <summary>
        /// Index of the row after the last one shown; forward paging starts here and backward
        /// paging derives the previous page from it.
        /// </summary>
        private int iCurrentID = 0;
        private int iCurrentPage = 0;
        /// <summary>
        /// Paging direction read by FillGoodsItemXP: 1 moves forward, 0 moves back.
        /// </summary>
        private int iTag = 1;
        /// <summary>
        /// Passed unchanged as the second argument of every ItemClick call, so the form can tell
        /// which group raised it.
        /// </summary>
        private int _flag = 0;
        public ksPageGroupXp()
        {
            this.InitializeComponent();
        }

        public int Flag
        {
            get { return this._flag; }
            set { this._flag = value; }
        }

        public string KeyField
        {
            get { return this._keyfield; }
            set { this._keyfield = value; }
        }

        public string NameField
        {
            get { return this._namefield; }
            set { this._namefield = value; }
        }

        public string GroupText
        {
            get
            {
                return this.gbContent.Text;
            }

            set
            {
                this.gbContent.Text = value;
            }
        }

        public DataTable DataSource
        {
            get { return this._dtsorce; }
            set { this._dtsorce = value; }
        }

        public static string ConvertDBNullToString(object obj1)
        {
            // Null and DBNull both become an empty string; any other value is converted and
            // trimmed, so "  Tea " gives "Tea".
            if (Convert.IsDBNull(obj1) || obj1 == null)
            {
                return "";
            }
            else
            {
                return obj1.ToString().Trim();
            }
        }

        public static int ConvertDBNullToInt32(object obj1)
        {
            // Returns 0 for null, DBNull, blank text or text int.TryParse cannot read, because
            // TryParse sets its out value to 0 on failure; " 42 " gives 42 and "4.2" gives 0.
            int re = 0;
            try
            {
                if (Convert.IsDBNull(obj1) || obj1 == null)
                {
                    re = 0;
                }
                else
                {
                    if ((obj1.ToString().Trim().Length > 0))
                    {
                        int.TryParse(obj1.ToString(), out re);
                    }
                }
                return re;
            }
            catch
            {
                return re;
            }
        }

        public static decimal ConvertDBNullToDecimal(object obj1)
        {
            // Works like ConvertDBNullToInt32 but uses decimal.TryParse, which follows the current
            // culture; BindItemAmount uses it to read price text back, so unreadable text counts
            // as 0.
            decimal re = 0;
            if (Convert.IsDBNull(obj1) || obj1 == null)
            {
                re = 0;
            }
            else
            {
                if ((obj1.ToString().Trim().Length > 0))
                {
                    decimal.TryParse(obj1.ToString(), out re);
                }
            }
            return re;
        }

        /// <summary>
        /// 清空按钮
        /// </summary>
        private void ClearGoodsXp()
        {
            // Hides the buttons instead of removing them, so the same eight are reused on every
            // page; a slot that is not refilled stays hidden, which is how a short last page shows
            // fewer buttons.
            int count = this.gbContent.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                Control btn = this.gbContent.Controls[i];
                if (btn is KsGoodsButtonXP)
                {
                    btn.Visible = false;
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// 绑定数据源
        /// </summary>
        public void BindGoodsItemEx()
        {
            // Only builds the empty slots; rows are shown later by BindGoodsItemXP.
            FillGoodsItemEx();
        }

        public void BindGoodsItemXP()
        {
            // Starts again at row 0 going forward, so the fill shows rows 0 to 7.
            this.iTag = 1;
            this.iCurrentPage = 0;
            this.iCurrentID = 0;
            FillGoodsItemXP();
        }

        /// <summary>
        /// 为菜品按钮填充数据
        /// </summary>
        private void FillGoodsItemEx()
        {

            // The panel is hidden while slots are built and shown again in finally even if
            // building throws; Invoke runs both toggles on the control's UI thread.
            try
            {
                //关闭绑定
                this.Invoke(new Action(() =>
                                           {
                                               this.gbContent.Visible = false;
                                           }));


                int iStart = 0;
                int iColumn = 4;
                int iRow = 2;
                int iPosX = 5;
                int iPosY = 5;
                int iBtnCount = 1;
                int iRowCur = 0;
                int iPageSize = iRow * iColumn;
                ClearGoodsXp();

                KsGoodsButtonXP bt = null;

                for (int i = iStart; i < iPageSize; i++)
                {
                    string filename = "";
                    string number = "";
                    string name = "";
                    // The slot index i becomes both the match key in lbNumber.Tag and the
                    // placeholder Tag; the texts are empty and no image is given.
                    bt =
                        AddGoodsItemEx(i, number, name, filename, i, iPosX, iPosY, filename);
                    // After every fourth button the layout wraps to a new row below the last
                    // button. For example, iBtnCount 4 and 8 start new rows. Otherwise the next button
                    // is placed to the right.
                    if (Math.IEEERemainder(iBtnCount, iColumn) == 0)
                    {
                        iPosY = bt.Top + bt.Height + 5;
                        iPosX = 5;
                        iRowCur++;
                    }
                    else
                    {
                        iPosX = bt.Left + bt.Width + 5;
                    }
                    iBtnCount++;
                }


            }
            finally
            {
                this.Invoke(new Action(() =>
                {
                    this.gbContent.Visible = true;
                }));
            }
        }


        private void FillGoodsItemXP()
        {


            // Any exception while reading rows or columns is swallowed, and finally makes the
            // panel visible again on every path, early returns included.
            try
            {

                this.Invoke(new Action(() =>
                                           {
                                               this.gbContent.Visible = false;
                                           }));
                //判断绑定值不为空时进入位置计算
                if (this.DataSource == null)
                    return;
                DataTable dataGoods = this.DataSource;
                // An empty table hides every slot, while a null table has already returned before
                // clearing, so the previous page stays on screen.
                if (dataGoods.Rows.Count == 0)
                {
                    //为空时设计为空菜单
                    this.ClearGoodsXp();
                    return;
                }
                int iColumn = 4;
                int iRow = 2;
                int iBtnCount = 1;
                int iRowCur = 0;
                int iPageSize = iRow * iColumn;
                if (iPageSize == 0)
                    return;
                //查询下一页是不是下面已经没有值了
                int iNextRec = 0;
                if (this.iTag == 0)
                {
                    // Rounds iCurrentID up to a whole page and steps back one page to find the end
                    // of the page before the one shown. With 19 rows on the last page, iCurrentID
                    // 19 gives ceil(19/8)=3, then 24-8=16, so rows 8 to 15 come next; from
                    // iCurrentID 8 the result is 0 and the method returns.
                    iNextRec = Convert.ToInt32(Math.Ceiling(iCurrentID / (iPageSize + 0.0)))*iPageSize -
                               iPageSize;
                    if (!(iNextRec > 0))
                        return;
                    this.iCurrentID = iNextRec - iPageSize;
                    if (this.iCurrentID < 0)
                    {
                        this.iCurrentID = 0;
                        return;
                    }
                }
                else
                {
                    // Stops when iCurrentID already reaches the row count and clamps the end to
                    // the last row; with 19 rows, iCurrentID 16 gives an end of 24, clamped to 19,
                    // so rows 16 to 18 fill three slots.
                    iNextRec = this.iCurrentID + iPageSize;
                    if (!(iNextRec - iPageSize < dataGoods.Rows.Count))
                        return;

                    if (iNextRec > dataGoods.Rows.Count)
                    {
                        iNextRec = dataGoods.Rows.Count;
                    }
                }

                // Images come from GoodsImg, or from its icons subfolder when that folder exists
                // under the startup path; the path stays relative here and SetGoodsItem adds the
                // startup path.
                string ProImage = @"\GoodsImg\";
                string iconPath = Application.StartupPath + @"\GoodsImg\icons".Replace('\\', Path.DirectorySeparatorChar);
                if (Directory.Exists(iconPath))
                    ProImage = @"\GoodsImg\icons\";
                ClearGoodsXp();
                int cur = 0;
                // cur counts slots from 0, so row i goes to the button whose lbNumber.Tag equals
                // cur; iCurrentID follows each row, so the next forward page begins after the last
                // row shown.
                for (int i = iCurrentID; i < iNextRec; i++)
                {
                    if (i > dataGoods.Rows.Count)
                    {
                    }
                    else
                    {
                        DataRow row = dataGoods.Rows[i];
                        var name = row[NameField].ToString();
                        // Text is the lsj value with two decimals, a slash and UnitName, such as
                        // "12.50/kg" for 12.5 and "kg"; BindItemAmount later splits it at the
                        // slash.
                        string price = ConvertDBNullToDecimal(row["lsj"]).ToString("#0.00") + "/" +
                                       ConvertDBNullToString(row["UnitName"]);
                        // FProImage wins over FGoodsImg. Only the file name is kept and placed
                        // under the image folder chosen above, or under LocaleImg for FGoodsImg;
                        // with neither, filename stays empty and the slot shows no picture.
                        string rowFilename = ConvertDBNullToString(row["FProImage"]);
                        string filename = "";
                        if (!string.IsNullOrEmpty(rowFilename))
                        {
                            filename = ProImage +Path.GetFileName(rowFilename.Replace('\\', Path.DirectorySeparatorChar));
                        }
                        else
                        {
                            rowFilename = ConvertDBNullToString(row["FGoodsImg"]);
                            if (!string.IsNullOrEmpty(rowFilename))
                            {
                                filename = @"\LocaleImg\" + Path.GetFileName(rowFilename.Replace('\\', Path.DirectorySeparatorChar));
                            }
                        }
                        AddGoodsItemXP(cur, row["FNumber"].ToString(), row[NameField].ToString(), price, row[KeyField],filename);
                        //按钮换行
                        if (Math.IEEERemainder(iBtnCount, iColumn) == 0)
                        {
                            iRowCur++;
                        }
                        iBtnCount++;
                        iCurrentID = i + 1;
                        cur++;
                    }
                }
                if (this.iTag == 0)
                {
                    // Counts pages only for fills that get past the early returns.
                    iCurrentPage--;
                }
                else
                {
                    iCurrentPage++;
                }
            }
            catch
            {

            }
            finally
            {
                this.Invoke(new Action(() =>
                {
                    this.gbContent.Visible = true;
                }));
            }
        }

        private KsGoodsButtonXP AddGoodsItemXP(int index,string number,string name,string price,object objKey,string filename)
        {
            KsGoodsButtonXP btn = null;
            try
            {
                // Scans every child and refills the slot whose lbNumber.Tag matches index, so
                // nothing is filled unless BindGoodsItemEx has created the slots; errors are
                // ignored.
                int count = this.gbContent.Controls.Count;
                for (int i = 0; i < count; i++)
                {
                    Control btn1 = this.gbContent.Controls[i];
                    if (btn1 is KsGoodsButtonXP)
                    {
                        btn = btn1 as KsGoodsButtonXP;
                        if (ConvertDBNullToString(btn.lbNumber.Tag) == index.ToString())
                        {
                            btn = SetGoodsItem(btn, number, name, price, objKey, filename);
                        }
                    }
                }

            }
            catch { }
            return btn;
        }

        private KsGoodsButtonXP SetGoodsItem(KsGoodsButtonXP btn,string number, string name,string price,object objKey, string filename)
        {
            btn.bDefaultPic = false;
            btn.lbNumber.Text = number;
            btn.lbName.Text = name;
            btn.lbPrice.Text = price;
            btn.Tag = objKey;
            // Clears the amount from the previous page; BindItemAmount has to run again to show it
            // for the new goods.
            btn.lbAmount.Text = "";
            // The old image is kept so it can be disposed after its replacement is set; if loading
            // throws, the catch skips disposal and the old image stays shown.
            Image oldImage = btn.picGoods.BackgroundImage;
            try
            {
                // filename starts with a separator, so plain concatenation to StartupPath gives a
                // full path.
                string imgPath = Application.StartupPath + filename.Replace('\\', Path.DirectorySeparatorChar);
                if (!string.IsNullOrEmpty(filename) && File.Exists(imgPath))
                {
                    btn.picGoods.BackgroundImage = Image.FromFile(imgPath);
                }
                else
                {
                    btn.picGoods.BackgroundImage = null;
                }
                if (oldImage != null) oldImage.Dispose();
            }
            catch
            {
            }
            // Only refilled slots become visible again after ClearGoodsXp hid them all.
            btn.Visible = true;
            GC.Collect();
            return btn;
        }

        private KsGoodsButtonXP AddGoodsItemEx(int index,string number,string name,string price,object objKey,int iPosX,int iPosY,string filename)
        {
            // Builds one slot at the given position and adds it to the panel.
            KsGoodsButtonXP btn = new KsGoodsButtonXP();

            btn.bDefaultPic = false;
            btn.lbNumber.Text = number;
            // The slot index stored as text is what AddGoodsItemXP matches to place each row.
            btn.lbNumber.Tag = index.ToString();
            btn.lbName.Text = name;
            btn.lbPrice.Text = price;
            btn.Tag = objKey;
            btn.Size = this.childBtnSize;
            btn.Left = iPosX;
            btn.Top = iPosY;
            string imgPath = Application.StartupPath + filename.Replace('\\', Path.DirectorySeparatorChar);
            if (!string.IsNullOrEmpty(filename) && File.Exists(imgPath))
            {
                btn.picGoods.BackgroundImage = Image.FromFile(imgPath);
            }
            // Clicks land on the child controls, so each is wired to BtnClicked, which reaches the
            // button through the sender's Parent.
            btn.lbParent.Click += new EventHandler(BtnClicked);
            btn.lbNumber.Click += new EventHandler(BtnClicked);
            btn.lbName.Click += new EventHandler(BtnClicked);
            btn.lbPrice.Click += new EventHandler(BtnClicked);
            btn.lbAmount.Click += new EventHandler(BtnClicked);
            btn.picGoods.Click += new EventHandler(BtnClicked);


            // Stays hidden until SetGoodsItem fills it with a row.
            btn.Visible = false;
            this.gbContent.Controls.Add(btn);

            GC.Collect();
            return btn;
        }



        /// <summary>
        /// 菜品按钮按下事件
        /// </summary>
        /// <param name="sender">菜品按钮</param>
        /// <param name="e"></param>
        private void BtnClicked(object sender, EventArgs e)
        {
            
            

            #region 原菜单模式
            // For a KsButton sender, the clicked button is highlighted with Resources.Btn and its
            // siblings, Panels aside, are reset to Resources.b1.
            if (sender is KsButton)
            {
                //原菜单模式
                KsButton btn = sender as KsButton;
                foreach (Control btn1 in (btn.Parent.Controls))
                {
                    if (btn1 is Panel)
                    {
                    }
                    else if (!btn1.Equals(btn.Parent))
                    {
                        btn1.BackgroundImage = Resources.b1;
                    }
                }
                // The host form is cast to BaseForm and told the Tag value; buttons without a Tag
                // only change highlight.
                btn.BackgroundImage = Resources.Btn;
                //菜名触发类别选择
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseLib.BaseForm).ItemClick(btn.Tag.ToString(), this.Flag);
                }
            }
            #endregion
            //菜品有传菜名被点击
            if ((sender as Control).Parent.Parent is KsGoodsButton)
            {
                KsButton btn = (sender as Control).Parent.Parent as KsButton;
                //菜名触发类别选择
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseLib.BaseForm).ItemClick(btn.Tag.ToString(), this.Flag);
                }

            }

            // Same highlight pattern for KsGoodsButton slots, using Box_bg_on for the clicked one
            // and Box_bg for the rest.
            if ((sender as Control).Parent is KsGoodsButton)
            {
                KsGoodsButton btn = (sender as Control).Parent as KsGoodsButton;
                foreach (Control btn1 in (btn.Parent.Controls))
                {
                    if (btn1 is Panel)
                    {
                    }
                    else if (!btn1.Equals(btn.Parent))
                    {
                        btn1.BackgroundImage = Resources.Box_bg;
                    }
                }
                btn.BackgroundImage = Resources.Box_bg_on;
                //菜名触发类别选择
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseLib.BaseForm).ItemClick(btn.Tag.ToString(), this.Flag);
                }
            }
            // Slots of this control have no highlight step; the KeyField value stored by
            // SetGoodsItem is sent straight to ItemClick.
            if ((sender as Control).Parent is KsGoodsButtonXP)
            {
                KsGoodsButtonXP btn = (sender as Control).Parent as KsGoodsButtonXP;
                //菜名触发类别选择
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseLib.BaseForm).ItemClick(btn.Tag.ToString(), this.Flag);
                }
            }

        }

        public void BindItemAmount(decimal dQty)
        {
            // Reads each slot's price back from its text up to the slash; for "12.50/kg" and dQty
            // 2 the amount shows "25.0元". Text with no slash after its first character is left
            // unchanged.
            MethodInvoker act =
                delegate()
                    {
                        foreach (Control btn1 in (this.gbContent.Controls))
                        {
                            if (btn1 is KsGoodsButtonXP)
                            {
                                KsGoodsButtonXP btn = btn1 as KsGoodsButtonXP;
                                string price = btn.lbPrice.Text;
                                if (price.Length > 1 && price.IndexOf("/") > 0)
                                {
                                    string price1 = price.Substring(0, price.IndexOf("/"));
                                    decimal Price = ConvertDBNullToDecimal(price1);
                                    btn.lbAmount.Text = (dQty * Price).ToString("#0.0#") + "元";
                                }
                            }
                        }
                    };
            try
            {
                // Runs the update on the UI thread; any exception from Invoke or the update is
                // ignored.
                this.Invoke(act);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 下一页按钮
        /// </summary>
        public void NextGoodsPageXp()
        {
            // Continues from iCurrentID, so calling it after the last page changes nothing.
            this.iTag = 1;
            FillGoodsItemXP();
        }

        /// <summary>
        /// 上一页按钮
        /// </summary>
        public void PreGoodsPageXp()
        {
            // Steps back one page from the current iCurrentID; on the first page the fill returns
            // without change.
            this.iTag = 0;
            FillGoodsItemXP();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases designer components before the base class disposes the control and its
            // children.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One transparent panel filling the control holds every goods slot.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // gbContent
            // 
            this.gbContent.BackColor = System.Drawing.Color.Transparent;
            this.gbContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbContent.Location = new System.Drawing.Point(0, 0);
            this.gbContent.Name = "gbContent";
            this.gbContent.Size = new System.Drawing.Size(214, 67);
            this.gbContent.TabIndex = 0;
            // 
            // ksPageGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbContent);
            this.Name = "ksPageGroup";
            this.Size = new System.Drawing.Size(214, 67);
            this.ResumeLayout(false);

        }
    }
}
