using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.IO;
using System.Linq;
using BaseLib;

namespace ControlLib
{
    /// <summary>
    /// 翻页切换组合控件
    /// </summary>
    public partial class ksPageGroup : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Returns 0 for DBNull, null, blank text or anything int.TryParse rejects, because
        /// TryParse writes 0 on failure; for example "12" gives 12 and "1.5" gives 0.
        /// </summary>
        public static int ConvertDBNullToInt32(object obj1)
        {
            int result = 0;

            try
            {
                if (Convert.IsDBNull(obj1) == true || obj1 == null)
                {
                    result = 0;
                }
                else
                {
                    if (obj1.ToString().Trim().Length > 0) int.TryParse(obj1.ToString(), out result);
                }

                return result;
            }
            catch
            {
                return result;
            }
        }

        /// <summary>
        /// Never returns null: DBNull and null become an empty string and anything else its trimmed
        /// ToString, so callers can compare tags and keys as text.
        /// </summary>
        public static string ConvertDBNullToString(object obj1)
        {

            if (Convert.IsDBNull(obj1) == true || obj1 == null)
            {
                return "";
            }
            else
                return obj1.ToString().Trim();
        }

        /// <summary>
        /// Follows the Int32 rules but parses with decimal.TryParse in the current culture, so with
        /// a '.' separator "3.5" gives 3.5, and unparsable text gives 0.
        /// </summary>
        public static decimal ConvertDBNullToDecimal(object obj1)
        {
            decimal result = 0;
            if (Convert.IsDBNull(obj1) == true || obj1 == null)
            {
                result = 0;
            }
            else
            {
                if (obj1.ToString().Trim().Length > 0) decimal.TryParse(obj1.ToString(), out result);
            }

            return result;

        }

        #region 属性和变量
        /// <summary>
        /// Docked to fill the control; every item button is added to and removed from its Controls
        /// collection.
        /// </summary>
        private Panel gbContent;
        //关键字段
        private string _keyfield = "UID";
        //名称字段
        private string _namefield = "FName";
        //子button控件大小
        public System.Drawing.Size childBtnSize = new Size(1, 1);

        //数据源
        DataTable _dtsorce = null;
        /// <summary>
        /// Index of the row after the last one drawn; the Fill methods read it to find the next or
        /// previous page and rewrite it as they add items.
        /// </summary>
        private int iCurrentID = 0;//当前位置
        /// <summary>
        /// Counts page turns, +1 forward and -1 back; each Bind* call resets it to 0.
        /// </summary>
        private int iCurrentPage = 0;//当前页数
        private int iTag = 1;//1为向下翻0为向上翻
        private int _flag = 0;

        /// <summary>
        /// Layout switches copied in by BindItem and CreateGoodsItem: button type 1 puts the
        /// picture on the left, and image type 0 hides the picture.
        /// </summary>
        private int mFGoodsBtnType = 0;
        private int mFGoodsImgType = 0;

        /// <summary>
        /// 构建类型 1为主页分类 2为商品列表 5为大类分类
        /// </summary>
        public int Flag
        {
            // Only the value 2 changes behaviour in this class: it turns on goods filling in
            // FillGoodsItem and the 5 px column gap in FillBigTypeItem. It is also passed to
            // ItemClick.
            get { return _flag; }
            set { _flag = value; }
        }

        /// <summary>
        /// 关键字段
        /// </summary>
        public string KeyField
        {
            // Column whose value becomes each button's Tag and the match key in BindItemPrice.
            get { return _keyfield; }
            set { _keyfield = value; }
        }

        /// <summary>
        /// 名称字段
        /// </summary>
        public string NameField
        {
            // Column whose text becomes each button's label.
            get { return _namefield; }
            set { _namefield = value; }
        }

        /// <summary>
        /// 组标题
        /// </summary>
        public string GroupText
        {
            get { return gbContent.Text; }
            set { gbContent.Text = value; }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public DataTable DataSource
        {
            // Setting this does not redraw; call one of the Bind* methods afterwards.
            get { return _dtsorce; }
            set { _dtsorce = value; }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public ksPageGroup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 清除组内所有控件
        /// </summary>
        private void ClearItem()
        {
            // Disposing a control removes it from its parent's Controls and shifts later items
            // down, so the index and count step back to revisit the same slot instead of skipping
            // a control.
            int count = gbContent.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                System.Windows.Forms.Control c = gbContent.Controls[i];

                //遍历到按钮
                if (c is KsButton)
                {
                    //删除控件
                    c.Dispose();
                    i--;
                    count--;
                }
            }
        }

        /// <summary>
        /// 清除组内所有显示状态的控件
        /// </summary>
        private void ClearGoods()
        {
            // Goods buttons are only hidden, not removed, because FillGoodsItem reuses them by
            // index through AddGoodsItem.
            int count = gbContent.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                System.Windows.Forms.Control c = gbContent.Controls[i];

                //遍历到按钮
                if (c is KsGoodsButton)
                {
                    c.Visible = false;
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// 获取每页显示列数 向下取整
        /// </summary>
        /// <returns></returns>
        private int GetColums()
        {
            // Integer division already floors the count, and the result is at least 1; for
            // example, a 214 px panel with 100 px buttons gives 2 columns. childBtnSize must be
            // set first, because its 1 x 1 default would give 214 columns.
            int iColnum = this.gbContent.Width / this.childBtnSize.Width;
            if (iColnum > (decimal)this.gbContent.Width / this.childBtnSize.Width) iColnum--;
            if (iColnum == 0) iColnum = 1;
            return iColnum;
        }

        /// <summary>
        /// 获取每页显示行数 向下取整
        /// </summary>
        /// <returns></returns>
        private int GetRows()
        {
            // Reserves 40 px of panel height before dividing; a 200 px panel with 80 px buttons
            // gives (200 - 40) / 80 = 2 rows, and the result is never below 1.
            int iRownum = (this.gbContent.Height - 40) / this.childBtnSize.Height;
            if (iRownum > (decimal)(this.gbContent.Height - 40) / this.childBtnSize.Height) iRownum--;
            if (iRownum == 0) iRownum = 1;
            return iRownum;
        }
        private int GetRowsXP()
        {
            // Same as GetRows but reserves only 10 px, so a 170 px panel with 80 px buttons gives
            // 2 rows here but 1 row in GetRows.
            int iRownum = (this.gbContent.Height - 10) / this.childBtnSize.Height;
            if (iRownum > (decimal)(this.gbContent.Height - 10) / this.childBtnSize.Height) iRownum--;
            if (iRownum == 0) iRownum = 1;
            return iRownum;
        }

        /// <summary>
        /// 绑定数据(商品列表)
        /// </summary>
        /// <param name="hFGoodsBtnType">商品按钮类型</param>
        /// <param name="hFGoodsImgType">商品图片类型</param>
        public void BindItem(int hFGoodsBtnType, int hFGoodsImgType)
        {
            // Stores the layout switches for SetGoodsItem, then restarts paging at row 0 going
            // forward before drawing the first page.
            this.mFGoodsBtnType = hFGoodsBtnType;
            this.mFGoodsImgType = hFGoodsImgType;

            iTag = 1;
            iCurrentPage = 0;
            iCurrentID = 0;
            FillGoodsItem();
        }

        /// <summary>
        /// 绑定类别
        /// </summary>
        public void BindBigTypeItem()
        {
            // Restarts the cursor at row 0, going forward, so the first page is drawn.
            iTag = 1;
            iCurrentPage = 0;
            iCurrentID = 0;
            FillBigTypeItem();
        }

        /// <summary>
        /// 绑定类别
        /// </summary>
        public void BindSmallTypeItem()
        {
            iTag = 1;
            iCurrentPage = 0;
            iCurrentID = 0;
            FillSmallTypeItem();
        }

        /// <summary>
        /// 填充数据
        /// </summary>
        private void FillSmallTypeItem()
        {
            // A missing table leaves the current buttons in place; an empty table clears them.
            if (DataSource == null) return;

            DataTable dt = DataSource;

            if (dt.Rows.Count == 0)
            {
                ClearItem();
            }
            else
            {
                // Single-column layout: a page holds GetRows() buttons stacked at x = 0 with a 2
                // px gap, so with 3 per page, pages show rows 0-2, 3-5 and so on.
                int iRow = 0;

                int iRowmax = GetRows();//设置按钮数量

                int iShowmax = iRowmax;

                if (iShowmax == 0) return;

                int iMax = 0;
                if (iTag == 0)
                {
                    // Going back rounds iCurrentID up to a whole page and steps back one page to
                    // find where the previous page ends, then where it starts. With 3 per page,
                    // iCurrentID 6 gives iMax 3 and start 0. On the first page (iCurrentID 3) iMax
                    // is 0, so nothing changes.
                    iMax = Convert.ToInt32(Math.Ceiling((double)iCurrentID / iShowmax)) * iShowmax - iShowmax;
                    if (iMax <= 0) return;

                    //当前ID
                    iCurrentID = iMax - iShowmax;
                    if (iCurrentID < 0)
                    {
                        iCurrentID = 0;
                        return;
                    }

                }
                else
                {
                    //当前显示最后ID
                    iMax = iCurrentID + iShowmax;

                    // Going forward stops when the page would start at or past the last row and
                    // clips the final page; with 20 rows and 3 per page, iCurrentID 18 shows rows
                    // 18-19.
                    if (iMax - iShowmax >= dt.Rows.Count) return;

                    if (iMax > dt.Rows.Count)
                    {
                        iMax = dt.Rows.Count;
                    }
                }


                // Old buttons are cleared only after the bounds checks, so a refused page turn
                // leaves the current page on screen.
                ClearItem();

                KsButton btn = null;

                for (int i = iCurrentID; i < iMax; i++)
                {
                    if (i > dt.Rows.Count)
                    {
                    }
                    else
                    {
                        DataRow row = dt.Rows[i];

                        string s = row[NameField].ToString();

                        // Reuses the grid button factory; x = 0 and the running y stack the
                        // buttons in one column.
                        btn = AddBigTypeItem(s, row[KeyField], 0, iRow);

                        //偏移量
                        iRow += btn.Height + 2;

                        // Left at one past the last row drawn, where the next forward turn starts.
                        iCurrentID = i + 1;
                    }
                }

                if (iTag == 0)
                {
                    iCurrentPage--;
                }
                else
                {
                    iCurrentPage++;
                }
            }
        }
        /// <summary>
        /// 新建商品模板（只有第一次加载时使用）
        /// </summary>
        /// <param name="hFGoodsBtnType"></param>
        /// <param name="hFGoodsImgType"></param>
        public void CreateGoodsItem(int hFGoodsBtnType, int hFGoodsImgType)
        {
            // Must run before BindItem: it builds the hidden template buttons that FillGoodsItem
            // fills, and it does not read DataSource.
            this.mFGoodsBtnType = hFGoodsBtnType;
            this.mFGoodsImgType = hFGoodsImgType;

            FillGoodsItemEx();
        }

        /// <summary>
        /// 填充商品
        /// </summary>
        private void FillGoodsItemEx()
        {
            try
            {
                int index = 0;

                int col = GetColums();//设置按钮列数
                int row = GetRows();//设置按钮行数

                // Creates one hidden KsGoodsButton per grid cell, col x row in all, each tagged
                // with its cell index so AddGoodsItem can find it.
                int iMax = col * row;

                // Cells start at (5, 2) and are spaced 5 px apart in both directions.
                int iCol = 5;
                int iRow = 2;

                int i = 1;
                int iRowNum = 0;

                int iCounts = row * col;

                if (iCounts == 0) return;

                ClearGoods();

                KsButton btn = null;

                for (int j = index; j < iMax; j++)
                {
                    btn = AddGoodsItemEx(j, iCol, iRow);

                    // IEEERemainder is 0 only when i is a multiple of col, so after every col-th
                    // button the next one starts a new row at x = 5; with 3 columns, buttons 3 and
                    // 6 end rows.
                    if (Math.IEEERemainder(i, col) == 0)
                    {
                        iRow = btn.Top + btn.Height + 5;
                        iCol = 5;

                        iRowNum += 1;
                    }
                    else
                    {
                        iCol = btn.Left + btn.Width + 5;
                    }

                    i++;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 填充商品
        /// </summary>
        private void FillGoodsItem()
        {
            try
            {
                // Uses the same forward and backward cursor arithmetic as FillSmallTypeItem, with
                // a page of col x row items.
                if (DataSource == null) return;

                DataTable dt = DataSource;

                if (dt.Rows.Count == 0)
                {
                    ClearGoods();
                }
                else
                {
                    int col = GetColums();//设置按钮列数
                    int row = GetRows();//设置按钮行数

                    int i = 1;
                    int iRowNum = 0;

                    int iCounts = row * col;

                    if (iCounts == 0) return;

                    int iMax = 0;

                    if (iTag == 0)
                    {
                        // With 6 per page and 14 rows, forward pages show rows 0-5, 6-11 and
                        // 12-13, leaving iCurrentID at 14. Going back gives ceil(14/6) x 6 - 6 =
                        // 12, so rows 6-11 show, then 0-5; one more step back stops at iMax 0.
                        iMax = Convert.ToInt32(Math.Ceiling((double)iCurrentID / iCounts)) * iCounts - iCounts;
                        if (iMax <= 0) return;

                        //当前ID
                        iCurrentID = iMax - iCounts;
                        if (iCurrentID < 0)
                        {
                            iCurrentID = 0;
                            return;
                        }
                    }
                    else
                    {
                        //当前显示最后ID
                        iMax = iCurrentID + iCounts;

                        if (iMax - iCounts >= dt.Rows.Count) return;

                        if (iMax > dt.Rows.Count)
                        {
                            iMax = dt.Rows.Count;
                        }
                    }

                    // Hiding everything before filling keeps cells past the last row hidden on a
                    // short final page.
                    ClearGoods();

                    //图片类型
                    string imgPath = "\\GoodsImg\\";
                    // Replace applies only to the literal, before it is appended to StartupPath;
                    // when an icons subfolder exists, product images are read from it instead of
                    // GoodsImg.
                    string cont_path = Application.StartupPath + "\\GoodsImg\\icons".Replace('\\', Path.DirectorySeparatorChar);
                    if (System.IO.Directory.Exists(cont_path)) imgPath = "\\GoodsImg\\icons\\";


                    int index = 0;
                    KsButton btn = null;

                    for (int j = iCurrentID; j < iMax; j++)
                    {
                        if (j > dt.Rows.Count)
                        {

                        }
                        else
                        {
                            DataRow dr = dt.Rows[j];

                            string name = dr[NameField].ToString();

                            // Only Flag 2 fills goods buttons; for other values the cursor still
                            // advances, but every template stays hidden.
                            if (this.Flag == 2)
                            {
                                // Price text has two decimals and the unit, so 12.5 and "kg" give
                                // "12.50/kg"; a missing lsj shows 0.00.
                                string price = ConvertDBNullToDecimal(dr["lsj"]).ToString("#0.00") + "/" + dr["UnitName"].ToString();

                                // Image source is the FProImage file name under the image folder,
                                // else the FGoodsImg file name under LocaleImg, else empty; only
                                // the file name is kept, and any folder in the stored value is
                                // dropped.
                                string proFilename = ConvertDBNullToString(dr["FProImage"]);
                                string filename = "";
                                if (!string.IsNullOrEmpty(proFilename))
                                {
                                    filename = imgPath + Path.GetFileName(proFilename.Replace('\\', Path.DirectorySeparatorChar));
                                }
                                else
                                {
                                    string goodsFilename = ConvertDBNullToString(dr["FGoodsImg"]);
                                    if (!string.IsNullOrEmpty(goodsFilename))
                                    {
                                        filename = "\\LocaleImg\\" + Path.GetFileName(goodsFilename.Replace('\\', Path.DirectorySeparatorChar));
                                    }
                                }

                                // index counts from 0 on each page, so the page's first row fills
                                // template cell 0.
                                btn = AddGoodsItem(index, dr["FNumber"].ToString(), dr[NameField].ToString(), price, dr[KeyField], filename);

                            }

                            if (Math.IEEERemainder(i, col) == 0)
                            {
                                iRowNum += 1;
                            }

                            i++;
                            iCurrentID = j + 1;
                            index += 1;
                        }
                    }

                    if (iTag == 0)
                    {
                        iCurrentPage--;
                    }
                    else
                    {
                        iCurrentPage++;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 填充类别
        /// </summary>
        private void FillBigTypeItem()
        {
            if (DataSource == null) return;

            DataTable dt = DataSource;

            if (dt.Rows.Count == 0)
            {
                ClearItem();
            }
            else
            {
                // Grid of new KsButtons laid out row by row from (5, 2); a page holds col x row
                // items and uses the same cursor arithmetic as FillGoodsItem.
                int col = GetColums();//设置按钮列数
                int row = GetRows();//设置按钮行数

                int iCol = 5;
                int iRow = 2;

                int i = 1;
                int iRowNum = 0;

                int iCounts = row * col;

                if (iCounts == 0) return;

                int iMax = 0;
                if (iTag == 0)
                {
                    iMax = Convert.ToInt32(Math.Ceiling((double)iCurrentID / iCounts)) * iCounts - iCounts;
                    if (iMax <= 0) return;

                    //当前ID
                    iCurrentID = iMax - iCounts;
                    if (iCurrentID < 0)
                    {
                        iCurrentID = 0;
                        return;
                    }

                }
                else
                {
                    //当前显示最后ID
                    iMax = iCurrentID + iCounts;

                    if (iMax - iCounts >= dt.Rows.Count) return;

                    if (iMax > dt.Rows.Count)
                    {
                        iMax = dt.Rows.Count;
                    }
                }

                ClearItem();

                KsButton btn = null;

                for (int j = iCurrentID; j < iMax; j++)
                {
                    if (j > dt.Rows.Count)
                    {

                    }
                    else
                    {
                        DataRow dr = dt.Rows[j];

                        string s = dr[NameField].ToString();

                        btn = AddBigTypeItem(s, dr[KeyField], iCol, iRow);

                        // After every col-th button, the next row starts 5 px below it at x = 5.
                        if (Math.IEEERemainder(i, col) == 0)
                        {
                            iRow = btn.Top + btn.Height + 5;
                            iCol = 5;
                            iRowNum += 1;
                        }
                        else
                        {
                            // Only Flag 2 leaves a 5 px gap between columns; otherwise the buttons
                            // touch.
                            if (this.Flag == 2)
                            {
                                iCol = btn.Left + btn.Width + 5;
                            }
                            else
                                iCol = btn.Left + btn.Width;
                        }

                        i++;

                        iCurrentID = j + 1;
                    }
                }
                if (iTag == 0)
                {
                    iCurrentPage--;
                }
                else
                {
                    iCurrentPage++;
                }
            }
        }

        /// <summary>
        /// 添加类别按钮
        /// </summary>
        private KsButton AddBigTypeItem(string sText, Object objKey, int iPosX, int iPosY)
        {
            // Each call creates a new button sized to childBtnSize with the key value in Tag;
            // ClearItem disposes these buttons when the next page is drawn.
            KsButton btn = new KsButton();
            // Starts with the b1 background, the unselected look that BtnClicked restores on the
            // other buttons.
            btn.BackgroundImage = global::ControlLib.Properties.Resources.b1;
            btn.bDefaultPic = false;
            btn.ButtonText = sText;
            btn.ForeColor = Color.White;
            btn.Tag = objKey;
            btn.Size = this.childBtnSize;
            btn.Left = iPosX;
            btn.Top = iPosY;
            btn.Click += new System.EventHandler(this.BtnClicked);
            gbContent.Controls.Add(btn);

            return btn;
        }


        /// <summary>
        /// Looks for the template whose lbName.Tag equals the page index and fills it; the returned
        /// value is the last KsGoodsButton the scan visited, or null when there is none.
        /// </summary>
        private KsGoodsButton AddGoodsItem(int index, string number, string name, string price, Object objKey, string filename)
        {
            KsGoodsButton btn = null;

            int count = gbContent.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                System.Windows.Forms.Control c = gbContent.Controls[i];

                //遍历到按钮
                if (c is KsGoodsButton)
                {
                    btn = c as KsGoodsButton;

                    if (ConvertDBNullToString(btn.lbName.Tag) == index.ToString())
                    {
                        btn = SetGoodsItem(btn, number, name, price, objKey, filename);
                    }
                }
            }
            GC.Collect();

            return btn;
        }

        /// <summary>
        /// Fills the name, price and key, applies the layout switches the same way AddGoodsItemEx
        /// does, and makes the button visible.
        /// </summary>
        private KsGoodsButton SetGoodsItem(KsGoodsButton btn, string number, string name, string price, Object objKey, string filename)
        {
            try
            {
                btn.bDefaultPic = false;

                btn.lbName.Text = name;
                btn.lbPrice.Text = price;
                btn.Tag = objKey;

                if (mFGoodsBtnType == 1)
                {
                    // Button type 1 gives a picture Height - 10 px wide on the left, for example
                    // 70 px on an 80 px tall button, with the labels to its right.
                    btn.picGoods.Width = btn.Height - 10;
                    btn.picGoods.Left = 0;

                    btn.lbName.Left = btn.picGoods.Width;
                    btn.lbName.Width = btn.Width - btn.picGoods.Width;

                    btn.lbPrice.Left = btn.picGoods.Width;
                }

                if (mFGoodsImgType == 0)
                {
                    btn.picGoods.Visible = false;

                    btn.lbName.Left = 0;
                    btn.lbName.Width = btn.Width;

                    btn.lbPrice.Left = 0;
                }
                else
                {
                    btn.lbName.Left = btn.picGoods.Width;
                    btn.lbName.Width = btn.Width - btn.picGoods.Width;

                    btn.lbPrice.Left = btn.picGoods.Width;

                    bool isShowImg = false;
                    // The task only queues the work: Invoke runs the image loading on the button's
                    // UI thread and blocks the task until it finishes, so the controls are touched
                    // only from that thread.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            MethodInvoker method = delegate
                            {
                                // The previous image is kept so it can be disposed once replaced,
                                // which releases the file that Image.FromFile holds open.
                                Image oldImage = btn.picGoods.BackgroundImage;
                                //图片路径
                                string imgPath = Application.StartupPath + filename.Replace('\\', Path.DirectorySeparatorChar);

                                //显示图片
                                if (!string.IsNullOrEmpty(filename) && File.Exists(imgPath))
                                {
                                    btn.picGoods.BackgroundImage = Image.FromFile(imgPath);
                                    isShowImg = true;
                                }
                                else
                                {
                                    // When there is no file, image type 1 falls back to the
                                    // bundled goodsimg, and any other nonzero type hides the
                                    // picture.
                                    if (mFGoodsImgType == 1)
                                    {
                                        isShowImg = true;
                                        btn.picGoods.BackgroundImage = global::ControlLib.Properties.Resources.goodsimg;
                                    }
                                }

                                btn.picGoods.Visible = isShowImg;
                                // Disposed only when a different image has taken its place, so the
                                // image on screen is not disposed here.
                                if (oldImage != null && oldImage != btn.picGoods.BackgroundImage) oldImage.Dispose();
                            };

                            btn.Invoke(method);

                        }
                        catch (Exception)
                        {
                        }

                    });

                }

                // Set right after the task is queued, so the button can appear before its picture.
                btn.Visible = true;


            }
            catch
            {

            }

            GC.Collect();

            return btn;
        }

        /// <summary>
        /// Builds one hidden template cell with empty labels, Tag "0", and lbName.Tag holding the
        /// cell index that AddGoodsItem matches on.
        /// </summary>
        private KsGoodsButton AddGoodsItemEx(int index, int iPosX, int iPosY)
        {
            KsGoodsButton btn = new KsGoodsButton();

            try
            {
                btn.bDefaultPic = false;
                btn.lbName.Text = "";
                btn.lbPrice.Text = "";
                btn.lbName.Tag = index.ToString();
                btn.Tag = "0";
                btn.Size = this.childBtnSize;
                btn.Left = iPosX;
                btn.Top = iPosY;

                if (mFGoodsBtnType == 1)
                {
                    btn.picGoods.Width = btn.Height - 10;
                    btn.picGoods.Left = 0;

                    btn.lbName.Left = btn.picGoods.Width;
                    btn.lbName.Width = btn.Width - btn.picGoods.Width;

                    btn.lbPrice.Left = btn.picGoods.Width;
                }

                if (mFGoodsImgType == 0)
                {
                    btn.picGoods.Visible = false;

                    btn.lbName.Left = 0;
                    btn.lbName.Width = btn.Width;

                    btn.lbPrice.Left = 0;
                }
                else
                {
                    btn.picGoods.Visible = true;

                    btn.lbName.Left = btn.picGoods.Width;
                    btn.lbPrice.Left = btn.picGoods.Width;

                    btn.lbName.Width = btn.Width - btn.picGoods.Width;
                }

                // Stays hidden until SetGoodsItem fills it.
                btn.Visible = false;

                // Clicks land on the child labels and the picture, so each one forwards to
                // BtnClicked, which finds the goods button through the sender's Parent.
                btn.lbName.Click += new System.EventHandler(this.BtnClicked);
                btn.lbPrice.Click += new System.EventHandler(this.BtnClicked);
                btn.picGoods.Click += new System.EventHandler(this.BtnClicked);

                gbContent.Controls.Add(btn);
            }
            catch
            {

            }


            return btn;
        }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        private void BtnClicked(object sender, System.EventArgs e)
        {

            // For a click on a KsButton, every non-panel sibling is reset to b1 before the clicked
            // button gets Btn, so it ends up highlighted even though the loop also reset it.
            if (sender is KsButton)
            {
                KsButton btn = (KsButton)sender;

                foreach (System.Windows.Forms.Control c in btn.Parent.Controls)
                {
                    if (c is Panel)
                    {

                    }
                    else if (!c.Equals(btn.Parent)) c.BackgroundImage = global::ControlLib.Properties.Resources.b1;
                }

                btn.BackgroundImage = global::ControlLib.Properties.Resources.Btn;

                // The hosting form must be a BaseForm; it receives the key as text together with
                // Flag.
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseForm).ItemClick(btn.Tag.ToString(), Flag);
                }
            }
            // A sender nested two levels inside a goods button only forwards the key and leaves
            // the highlights unchanged.
            if ((sender as System.Windows.Forms.Control).Parent.Parent is KsGoodsButton)
            {
                KsButton btn = ((sender as System.Windows.Forms.Control).Parent.Parent as KsButton);
                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseForm).ItemClick(btn.Tag.ToString(), Flag);
                }
            }

            // For clicks on lbName, lbPrice or picGoods, every other non-panel item gets Box_bg
            // and this button gets Box_bg_on, then its key goes to the form.
            if ((sender as System.Windows.Forms.Control).Parent is KsGoodsButton)
            {
                KsGoodsButton btn = ((sender as System.Windows.Forms.Control).Parent as KsGoodsButton);

                foreach (System.Windows.Forms.Control c in btn.Parent.Controls)
                {
                    if (c is Panel)
                    {

                    }
                    else if (!c.Equals(btn.Parent)) c.BackgroundImage = global::ControlLib.Properties.Resources.Box_bg;
                }

                btn.BackgroundImage = global::ControlLib.Properties.Resources.Box_bg_on;

                if (btn.Tag != null)
                {
                    (this.FindForm() as BaseForm).ItemClick(btn.Tag.ToString(), Flag);
                }
            }
        }

        /// <summary>
        /// 按关键字段更新商品按钮的价格
        /// </summary>
        public void BindItemPrice(DataTable dt_goods)
        {
            // Compares every row with every goods button, matching Tag against KeyField as trimmed
            // text; matches get the same price text as FillGoodsItem, such as "12.50/kg".
            foreach (DataRow dr in dt_goods.Rows)
            {
                foreach (System.Windows.Forms.Control c in gbContent.Controls)
                {
                    if (c is KsGoodsButton && ConvertDBNullToString(c.Tag) == ConvertDBNullToString(dr[KeyField]))
                    {
                        (c as KsGoodsButton).lbPrice.Text = ConvertDBNullToDecimal(dr["lsj"]).ToString("#0.00") + "/" + dr["UnitName"].ToString();
                    }
                }
            }
        }
        #endregion

        #region 组件导航事件
        /// <summary>
        /// 下一页
        /// </summary>
        public void NextGoodsPage()
        {
            iTag = 1;//向下翻
            FillGoodsItem();
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void NextBigTypePage()
        {
            iTag = 1;//向下翻
            FillBigTypeItem();
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public void NextPageType()
        {
            iTag = 1;//向下翻
            FillSmallTypeItem();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void PreGoodsPage()
        {
            // On the first page the Fill method ignores a step back and leaves the page as it is.
            iTag = 0;//向上翻
            FillGoodsItem();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void PreBigTypePage()
        {
            iTag = 0;//向上翻
            FillBigTypeItem();
        }

        /// <summary>
        /// 上一页
        /// </summary>
        public void PrePageType()
        {
            iTag = 0;//向上翻
            FillSmallTypeItem();
        }
        #endregion
    }
}
