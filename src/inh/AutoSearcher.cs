/*
 * Turns a TextBox into a database-backed autocomplete box. On Enter, mouse-down or a focused text
 * change it places a reused FrmAutoSearch list under itself inside the owning form, then starts a
 * background thread that runs the configured query and fills the list. Picking a row by click or
 * Enter copies one cell into ReturnValue and another into Text, hides the list and raises
 * GetReturnValue. SetValueSilent resolves either side from the other by wrapping the configured
 * SQL in an outer filter. The UI thread and the worker share stText, bChanged and TheadHandle, and
 * SetFormPos must succeed before the worker runs because it builds the columns and m_FieldList.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using System.Collections.Generic;
using CommonLib;
namespace ControlLib.inh
{
    public class AutoSearcher : TextBox
    {
        #region 公共参数
        /// <summary>
        /// While true, OnTextChanged skips the search, so list selections and SetValueSilent set it
        /// around their own Text assignments to avoid starting a query.
        /// </summary>
        public bool bNotCheck = false;//不同步值
        /// <summary>
        /// Holds the selected row's return-field cell; an empty string means no value is resolved,
        /// which OnSelfLostFocus and SetValueSilent both test.
        /// </summary>
        public string ReturnValue = "";//返回值

        /// <summary>
        /// These and the operator fields below are copied onto the popup form each time SetFormPos
        /// places it.
        /// </summary>
        public string addDllModuleId = "";
        public string addModuleCaption = "";
        public string addDllName = "";
        public string addResultValue = "";

        public string OperatorName = "";//操作人
        public string OperatorId = "";//操作人
        public string SpeciesNo = "01";//操作人
        #endregion
        #region  私有参数
        SearcherPropertyCollector FSearcherPropertyCollector;
        /// <summary>
        /// Set to the spell-coded search text after a spell-mode query, and reset to empty when
        /// that query reached ReturnMaxCount rows.
        /// </summary>
        private string strPreWords = "";//用于表更查询时，保存上次查询值，以进行多个字的查询，只在款项处于拼音模式
        /// <summary>
        /// Search text handed to the worker; the UI thread sets it before starting the worker or
        /// raising bChanged, and the worker overwrites it with its spell code when
        /// ConvertToChineseSpell is on.
        /// </summary>
        private string stText = "";
        /// <summary>
        /// Subitem index of the query field in each list row, or -1 until SetFormPos finds the
        /// field among shown columns; counted from 1 because subitem 0 is the hidden blank column.
        /// </summary>
        private int iQueryFieldSeq = -1;
        /// <summary>
        /// AutoSearcher_Enter opens the list only while this is empty; a selection stores the
        /// chosen text here so entering again does not reopen it.
        /// </summary>
        private string StrOld = "";
        /// <summary>
        /// Makes the owner-form hookup in SetFormPos happen only on its first successful placement.
        /// </summary>
        private bool FbSetOldEvent = false;
        /// <summary>
        /// Subitem index of the return-value field, counted like iQueryFieldSeq; -1 if that field
        /// is not a shown column.
        /// </summary>
        private int iReturnFieldSeq = -1;
        /// <summary>
        /// Names of shown fields in column order; the worker reads each data row by these names, so
        /// subitem k holds m_FieldList[k-1].
        /// </summary>
        List<string> m_FieldList;
        System.Windows.Forms.ListView FListVAuto = null;
        FrmAutoSearch FrmAutoShowForm = null;
        /// <summary>
        /// Non-null while a worker runs; the worker's loop condition clears it on the UI thread,
        /// which lets UI handlers choose between starting a thread and setting bChanged.
        /// </summary>
        System.Threading.Thread TheadHandle = null;
        /// <summary>
        /// Set by UI handlers while a worker runs, so the worker repeats its query with the latest
        /// stText.
        /// </summary>
        bool bChanged = false;
        /// <summary>
        /// Read by OnSelfLostFocus before it assigns an empty Text.
        /// </summary>
        public bool IsClear = true;
        #endregion

        /// <summary>
        /// Edited in the designer through AutoSearcherEditor; it must be set before the box gets
        /// focus or text, since SetFormPos and the worker read it directly.
        /// </summary>
        [System.ComponentModel.EditorAttribute(typeof(AutoSearcherEditor), typeof(System.Drawing.Design.UITypeEditor)),System.ComponentModel.Browsable(true)]
        public SearcherPropertyCollector searcherPropertyCollector
        {
            get { return FSearcherPropertyCollector; }
            set { FSearcherPropertyCollector = value; }
        }
        /// <summary>
        /// Raised at the start of Enter, MouseDown and OnTextChanged, before any search or
        /// placement, so handlers can adjust settings first.
        /// </summary>
        private event EventHandler _OnTextChangedBefore;

        /// <summary>
        /// 添加选定单据类型事件，在赋值之前进行代码控制
        /// </summary>
        public event EventHandler OnTextChangedBefore
        {
            add
            {
                _OnTextChangedBefore += value;
            }
            remove
            {
                _OnTextChangedBefore -= value;
            }
        }

        /// <summary>
        /// Opens the property dialog modally on the current collector.
        /// </summary>
        public void testFun()
        {
            autosearcher_Res.FrmPropertySet frmpro = new autosearcher_Res.FrmPropertySet(FSearcherPropertyCollector);
            frmpro.ShowDialog();
        }

        /// <summary>
        /// Only stored and returned by SearchControlPanel.
        /// </summary>
        Control m_searchControlPNL =null;


        public Control SearchControlPanel
        {
            get
            {
                return m_searchControlPNL;
            }
            set
            {
                m_searchControlPNL = value;
            }
        }
        /// <summary>
        /// 构造
        /// </summary>
        public AutoSearcher()
        {
            Init();
        }

        /// <summary>
        /// Releases references, closes the popup only if it is undisposed and reachable without
        /// marshaling, and aborts a running worker.
        /// </summary>
        ~AutoSearcher()
        {
            FSearcherPropertyCollector = null;
            if (m_FieldList != null) m_FieldList.Clear();
            m_FieldList = null;
            if (FrmAutoShowForm != null && !FrmAutoShowForm.IsDisposed && !FrmAutoShowForm.InvokeRequired)
            {
                FrmAutoShowForm.CanClose = true;
                FrmAutoShowForm.Close();
            }
            FrmAutoShowForm = null;
            if (TheadHandle != null) TheadHandle.Abort();
            TheadHandle = null;

        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // One popup form is created here and reused for every search; its list's Click and
            // KeyUp lead to selection, while this box's Leave, KeyUp, Enter and mouse events open
            // and close it.
            this.Text = "";
            FrmAutoShowForm = new FrmAutoSearch();
            FListVAuto = FrmAutoShowForm.ListV;
            FListVAuto.Click += new EventHandler(OnListVClick);
            FListVAuto.KeyUp += new KeyEventHandler(OnProKeyUp);
            this.Leave += new EventHandler(OnSelfLostFocus);
            this.KeyUp += new KeyEventHandler(onSelfKeyUp);
            this.Enter += new EventHandler(AutoSearcher_Enter);
            this.MouseDown += new MouseEventHandler(AutoSearcher_MouseDown);
            this.MouseUp += new MouseEventHandler(AutoSearcher_MouseUp);
            m_FieldList = new List<string>();
        }

        void AutoSearcher_Enter(object sender, EventArgs e)
        {
            // Entering after a selection leaves the list closed, because StrOld then holds the
            // chosen text.
            if (StrOld != "") return;
            if ((sender as AutoSearcher).ReadOnly) return;//只读
            if (_OnTextChangedBefore != null)
            {
                _OnTextChangedBefore(sender, e);
            }
            // SetFormPos returns false when no SQL is configured or placement throws, and nothing
            // is shown then.
            if (!SetFormPos(FrmAutoShowForm.ListV, this, true)) return;
            // An empty search text is handed to the query, and StrOld is reset so the next Enter
            // opens the list again.
            stText = "";
            StrOld = stText;
            FrmAutoShowForm.Show();
            // With a worker already running, setting bChanged makes it run one more pass with the
            // new stText instead of starting a second thread.
            if (TheadHandle == null)
            {
                TheadHandle = new Thread(new ParameterizedThreadStart(QueryFillList));
                TheadHandle.IsBackground = true;
                TheadHandle.Start(FrmAutoShowForm.ListV);
            }
            else
            {
                bChanged = true;
            }
            this.Focus();
        }




        /// <summary>
        /// Same as the Enter handler but without the StrOld test, so a click reopens the list even
        /// after a selection.
        /// </summary>
        void AutoSearcher_MouseDown(object sender, MouseEventArgs e)
        {
            if ((sender as AutoSearcher).ReadOnly) return;//只读
            if (_OnTextChangedBefore != null)
            {
                _OnTextChangedBefore(sender, e);
            }
            if (!SetFormPos(FrmAutoShowForm.ListV, this, true)) return;
            stText = "";
            StrOld = stText;
            FrmAutoShowForm.Show();
            if (TheadHandle == null)
            {
                TheadHandle = new Thread(new ParameterizedThreadStart(QueryFillList));
                TheadHandle.IsBackground = true;
                TheadHandle.Start(FrmAutoShowForm.ListV);
            }
            else
            {
                bChanged = true;
            }
            this.Focus();
        }

        void AutoSearcher_MouseUp(object sender, MouseEventArgs e)
        {
            // Selecting all on mouse-up lets the next keystroke replace the shown text.
            this.SelectAll();
        }

        /// <summary>
        /// 检查输入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(System.EventArgs e)
        {
            // The before-event fires on every change, including suppressed ones from selections
            // and SetValueSilent.
            if (_OnTextChangedBefore != null)
            {
                _OnTextChangedBefore(this, e);
            }

            // Searches only at run time, when not suppressed, and while the box has focus, so Text
            // assigned from code to an unfocused box starts no query.
            if (!this.DesignMode && !bNotCheck && this.Focused)
            {

                try
                {
                    if (!SetFormPos(FrmAutoShowForm.ListV, this, true)) return;//从中提出出设置窗口的操作，因为在套接窗口中使用时，其计算方法会出现不对的情况
                    stText = this.Text.Trim();
                    StrOld = stText;
                    if (TheadHandle == null)
                    {
                        TheadHandle = new Thread(new ParameterizedThreadStart(QueryFillList));
                        TheadHandle.IsBackground = true;
                        TheadHandle.Start(FrmAutoShowForm.ListV);
                    }
                    else
                    {
                        bChanged = true;
                    }
                    this.Focus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            // Column widths are refreshed on every change, searched or not.
            SetAutoSearchWidth();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// 设置
        /// </summary>
        private void SetAutoSearchWidth()
        {
            // Column 0 is zeroed to hide the blank column; the others get their stored width and
            // then -1, which makes a ListView size the column to its widest item. The stored
            // widths are summed and the form only grows to that sum: widthList {0, 80, 120} gives
            // 200. Exceptions, such as more widths than columns, are ignored.
            try
            {
                int ToWidth = 0;

                for (int i = 0; i < FrmAutoShowForm.widthList.Count; i++)
                {
                    ListView lv = FrmAutoShowForm.ListV;
                    if (i == 0)
                        lv.Columns[i].Width = 0;
                    else
                    {
                        lv.Columns[i].Width = FrmAutoShowForm.widthList[i];
                        lv.Columns[i].Width = -1;
                    }
                    ToWidth += FrmAutoShowForm.widthList[i];
                }
                if (ToWidth > 0 && FrmAutoShowForm.Width < ToWidth)
                    FrmAutoShowForm.Width = ToWidth;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends a header with the given caption and width; SetFormPos uses it to build every
        /// column.
        /// </summary>
        private void AddShowColumn(System.Windows.Forms.ListView listv, string caption, int w)
        {
            ColumnHeader column = new ColumnHeader();
            column.Text = caption;
            column.Width = w;
            listv.Columns.Add(column);
        }


        /// <summary>
        /// Delegates to SpellCodeFunction with the given maximum length.
        /// </summary>
        private string MakeSpellCode(string strSrc, int max)
        {
            return ControlLib.inh.SpellCodeFunction.MakeSpellCode(strSrc, max);
        }
        /// <summary>
        /// 查询填充列表
        /// </summary>
        /// <param name="obj"></param>
        private void QueryFillList(object obj)
        {
            // Runs on the worker thread; every touch of the list or form goes through Invoke or a
            // marshaled call.
            ListView listv = obj as ListView;
            // StartQuerying runs once on the form thread before the first pass.
            FrmAutoShowForm.Invoke(new FrmAutoSearch.FunctionNameNoParams(FrmAutoShowForm.StartQuerying));
            do
            {
                // Cleared at the start of each pass, so a change made during this pass is seen by
                // the loop condition and triggers another pass.
                bChanged = false;
                bool bUpdating = false;
                try
                {
                    int row = 0, i;
                    ListViewItem lvi;

                    if (FSearcherPropertyCollector.ConvertToChineseSpell)
                        stText = MakeSpellCode(stText, 1000);
                    // GetQuerySql gets both the possibly spell-coded stText and the box's raw
                    // Text.
                    string sql = FSearcherPropertyCollector.GetQuerySql(stText, this.Text);
                    // bUpdating records that BeginUpdate ran, so the catch block pairs it with
                    // EndUpdate.
                    this.Invoke(new EventHandler(delegate(object sender, EventArgs e) { listv.BeginUpdate(); bUpdating = true; }));

                    // The SQL runs as plain text with no parameters.
                    using (IDataReader dataReader = SqlHelper.ExecuteReader(CommandType.Text, sql, (SqlParameter[])null))
                    {
                        // InvokeRequired is true on the worker, so the clear is marshaled to the
                        // list's thread.
                        if (this.InvokeRequired)
                        {
                            FListVAuto.Invoke(new Action(listv.Items.Clear));
                        }
                        else
                        {
                            listv.Items.Clear();
                        }

                        // Read() is called before the cap is checked, so with ReturnMaxCount 50 a
                        // 51st row is read and then dropped.
                        while (dataReader.Read() && row < FSearcherPropertyCollector.ReturnMaxCount)
                        {
                            // Text stays blank for the hidden column 0 and subitems follow
                            // m_FieldList, so the row layout matches the seq indexes used at
                            // selection.
                            lvi = new ListViewItem();
                            lvi.Text = "";
                            for (i = 0; i < m_FieldList.Count; i++)
                            {
                                lvi.SubItems.Add(dataReader[m_FieldList[i]].ToString());
                            }
                            if (this.InvokeRequired)
                            {
                                FrmAutoShowForm.Invoke(new FrmAutoSearch.FunctionName(FrmAutoShowForm.AddListVItem), new object[] { lvi });
                            }
                            else
                            {
                                listv.Items.Add(lvi);
                            }
                            row++;
                        }
                    }
                    this.Invoke(new EventHandler(delegate(object sender, EventArgs e) { listv.EndUpdate(); bUpdating = false; }));
                    // DoSelectItem runs on the form thread after the list is filled.
                    FrmAutoShowForm.Invoke(new FrmAutoSearch.FunctionNameNoParams(FrmAutoShowForm.DoSelectItem));
                    if (FSearcherPropertyCollector.ConvertToChineseSpell)
                    {
                        strPreWords = stText;
                        // A full page of results means the matches were truncated, so the saved
                        // words are dropped.
                        if (row == FSearcherPropertyCollector.ReturnMaxCount) strPreWords = "";
                    }
                }
                catch (Exception ex)
                {
                    // EndUpdate runs only if BeginUpdate ran; the error is shown and the loop
                    // condition is still checked.
                    if (bUpdating) this.Invoke(new EventHandler(delegate(object sender, EventArgs e) { listv.EndUpdate(); }));
                    MessageBox.Show(ex.Message);
                }
            }
            //在界面线程上判断并结束，输入时不会漏掉最后一次修改
            while (bChanged || (bool)FrmAutoShowForm.Invoke(new Func<bool>(delegate { if (!bChanged) TheadHandle = null; return bChanged; })));
            // By this point TheadHandle is already null, so a later change starts a new worker;
            // closing work and widths run on the form thread.
            FrmAutoShowForm.Invoke(new FrmAutoSearch.FunctionNameNoParams(FrmAutoShowForm.EndQuerying));
            FrmAutoShowForm.Invoke(new FrmAutoSearch.FunctionNameNoParams(SetAutoSearchWidth));
        }

        #region  查询处理
        /// <summary>
        /// 父窗口关闭时关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParentFormClose(object sender, FormClosingEventArgs e)
        {
            // Only a user close hides the popup and removes this handler from the form it was
            // parented to.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                FrmAutoShowForm.Hide();
                if (FrmAutoShowForm.Parent != null)
                {
                    (FrmAutoShowForm.Parent as Form).FormClosing -= new FormClosingEventHandler(ParentFormClose);
                }
            }
        }



        /// <summary>
        /// 设置显示数据，并把父窗口设为本窗口的父窗口
        /// </summary>
        /// <param name="ShowCtrl"></param>
        /// <param name="OwnerCtrl"></param>
        /// <param name="bParentSet"></param>
        /// <returns></returns>
        private bool SetFormPos(System.Windows.Forms.ListView ShowCtrl, Control OwnerCtrl,bool bParentSet)
        {
           
            // Needs a non-empty SQL. The first call builds the columns and field lists, and each
            // successful call places the popup in owner-form coordinates and hands it context.
            Control c;
            Form frm = null;
            int n_top, n_left;
            int MinWidth;
            bool bOK = false;
            if (FSearcherPropertyCollector.SQL == string.Empty)
            {
                MessageBox.Show("没有配置有查询语句！", "Error");
                return bOK;
            }
            if (ShowCtrl.Columns.Count == 0)
            {
                // Runs only while the list has no columns, so changes to FieldPropertyList after
                // the first placement are not picked up.
                FrmAutoShowForm.Height = FSearcherPropertyCollector.ShowFormHeight;
                FrmAutoShowForm.Width = FSearcherPropertyCollector.ShowFormWidth;
                MinWidth = 0;
                // Hidden leading column that keeps SubItems indexes aligned with m_FieldList plus
                // one.
                AddShowColumn(ShowCtrl, "", 1);
                for (int idx = 0; idx < FSearcherPropertyCollector.FieldPropertyList.Length; idx++)
                {
                    TFieldPropertyData TempData = FSearcherPropertyCollector.FieldPropertyList[idx];
                    if (TempData.ShowColumn)//显示时才添加列
                    {
                        AddShowColumn(ShowCtrl, TempData.FieldCaption, TempData.FieldWidth);
                        MinWidth = MinWidth + TempData.FieldWidth;
                        m_FieldList.Add(TempData.FieldName);
                        // Count after Add is the 1-based subitem index of that field in each row.
                        if (TempData.FieldName == FSearcherPropertyCollector.ReturnValueField) iReturnFieldSeq = m_FieldList.Count;
                        if (TempData.FieldName == FSearcherPropertyCollector.QueryField) iQueryFieldSeq = m_FieldList.Count;
                    }
                }
                // A configured width of 0 means the sum of shown widths plus 20: fields of 80 and
                // 120 give 220.
                if (FSearcherPropertyCollector.ShowFormWidth == 0) FrmAutoShowForm.Width = MinWidth + 20;
            }

            try
            {

                // GetForm recurses through Parent; with no form above, the recursion reaches null
                // and throws, which the catch turns into a false result.
                frm = GetForm(OwnerCtrl.Parent);
                if (frm != null)
                {
                    #region  设置父容器
                    // On first placement the popup becomes a non-top-level child of the owner
                    // form, so it is clipped to and moves with that form.
                    if (!FbSetOldEvent && bParentSet)
                    {
                        frm.FormClosing += new FormClosingEventHandler(ParentFormClose);
                        FrmAutoShowForm.TopLevel = false;
                        FrmAutoShowForm.Parent = frm;
                        for (int i = 0; i < 20; i++) FrmAutoShowForm.BringToFront();
                        FbSetOldEvent = true;
                    }
                    #region 寻找上级容器
                       // Starts at the box's bottom edge in its parent's coordinates; the loop
                       // adds each container's offset until the form is reached. A box at Top 10,
                       // Height 20 inside a panel at Top 100 gives n_top 130.
                       c = OwnerCtrl.Parent;
                       n_top = OwnerCtrl.Top + OwnerCtrl.Height;
                       n_left = OwnerCtrl.Left;
                     
                    #endregion
                    while (c != frm)
                    {
                            n_top += c.Top;
                            n_left += c.Left;
                        c = c.Parent;
                    }

                    #region   设置高度
                    // If the list would overflow the form's bottom, it goes above the box when
                    // there is more room there, or else shrinks to fit below. Example: form height
                    // 400, n_top 300, box 20, list 200: 520 > 400 and 280 > 100, and 200 fits in
                    // 280, so n_top becomes 80.
                    if (n_top + this.Height + FrmAutoShowForm.Height > c.Height)
                    {
                        if (n_top - this.Height > c.Height - n_top)
                        {
                            if (FrmAutoShowForm.Height > n_top - OwnerCtrl.Height)
                            {
                                FrmAutoShowForm.Height = n_top - OwnerCtrl.Height;
                                n_top = 0;
                            }
                            else
                                n_top = n_top - this.Height - FrmAutoShowForm.Height;
                        }
                        else
                            FrmAutoShowForm.Height = c.Height - n_top-30;
                    }
                    #endregion

                    #region 设置宽度

                    // Same fit horizontally: when the list overflows the right edge it is aligned
                    // to end at the box's right edge, clamped to left 0 and narrowed if needed, or
                    // else narrowed to fit.
                    if (n_left + FrmAutoShowForm.Width > c.Width)
                    {
                        if (n_left + this.Width > c.Width - n_left)
                        {
                            if (FrmAutoShowForm.Width > n_left + OwnerCtrl.Width)
                            {
                                FrmAutoShowForm.Width = n_left + OwnerCtrl.Width;
                                n_left = 0;
                            }
                            else
                                n_left = n_left + OwnerCtrl.Width - FrmAutoShowForm.Width;
                        }
                        else
                            FrmAutoShowForm.Width = c.Width - n_left-30;
                    } 
                    #endregion

                    FrmAutoShowForm.Left = n_left;
                    FrmAutoShowForm.Top = n_top;
                    // Context is copied to the popup on every successful placement, and the popup
                    // receives a reference to this box.
                    FrmAutoShowForm.addDllName = addDllName;
                    FrmAutoShowForm.addModuleId = addDllModuleId;
                    FrmAutoShowForm.FormText = addModuleCaption;
                    FrmAutoShowForm.OperatorId = OperatorId;
                    FrmAutoShowForm.OperatorName = OperatorName;
                    FrmAutoShowForm.SpeciesNo = SpeciesNo;
                    FrmAutoShowForm.addResultValue = addResultValue;
                    FrmAutoShowForm.autos = this;
                    #endregion
                    bOK = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return bOK;
        }

        /// <summary>
        /// Walks up the parent chain and returns the first Form found.
        /// </summary>
        private Form GetForm(Control ctr)
        {
            if (ctr is Form)
            {
                return ctr as Form;
            }
            else
            {
                return GetForm(ctr.Parent);
            }
        }

        /// <summary>
        /// 下拉列表中被选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnListVClick(object sender, EventArgs e)
        {
            // Nothing happens when the list is empty or nothing is selected.
            if (FListVAuto.Items.Count <= 0 || FListVAuto.SelectedItems.Count <= 0) return;
            // Requires the return and query fields to be shown columns, since an index of -1
            // throws here.
            ReturnValue = FListVAuto.SelectedItems[0].SubItems[iReturnFieldSeq].Text;
            bNotCheck = true;
            this.Text = FListVAuto.SelectedItems[0].SubItems[iQueryFieldSeq].Text;
            StrOld = this.Text;
            bNotCheck = false;
            FrmAutoShowForm.Hide();
            // Focus moves to the grandparent container, so this.Parent must exist.
            Control parcon = this.Parent.Parent;
            if (parcon != null)
            {
                parcon.Focus();
            }
            // GetReturnValue fires first; OnTextChanged then runs with suppression off, and
            // searches again only if the box still has focus.
            SetEventActive();
            OnTextChanged(e);
        }

        /// <summary>
        /// 下拉列表中输入时处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProKeyUp(object sender, KeyEventArgs e)
        {
            // Enter picks like a click but also advances focus to the next control; Escape only
            // hides the list.
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    {
                        try
                        {
                            if (FListVAuto.Items.Count <= 0 || FListVAuto.SelectedItems.Count <= 0) return ;
                            ReturnValue = FListVAuto.SelectedItems[0].SubItems[iReturnFieldSeq].Text;
                            bNotCheck = true;
                            this.Text = FListVAuto.SelectedItems[0].SubItems[iQueryFieldSeq].Text;
                            StrOld = this.Text;
                            bNotCheck = false;
                            FrmAutoShowForm.Hide();
                            Control parcon = this.Parent.Parent;
                            // Moves to the next tab stop after this box within the
                            // great-grandparent container.
                            if (parcon != null && parcon.Parent != null) this.Parent.Parent.Parent.SelectNextControl(this, true, false, true, false);
                            SetEventActive();
                            OnTextChanged(e);
                            if (parcon != null) parcon.Focus();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                        break;
                    }
                case Keys.Escape:
                    {
                        FrmAutoShowForm.Hide();
                        break;
                    }
            }
        }

        /// <summary>
        /// Only stored and returned by IsEmpet.
        /// </summary>
        bool FIsEmpet = false;
        public bool IsEmpet
        {
            get { return FIsEmpet; }
            set { FIsEmpet = value; }
        }

        /// <summary>
        /// 输入的文本丢失光标，则去除列表及把文本框中文本去除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnSelfLostFocus(object sender, EventArgs e)
        {
            if (!FListVAuto.Focused && ReturnValue == "" && this.Text == "")
            {
                bNotCheck = true;
                if (IsClear)
                {
                    this.Text = "";
                }
                bNotCheck = false;
            }
            // Leaving with the list open and focus outside it resolves the typed text by an exact
            // match on QueryField, clearing the text when no row matches.
            if (FrmAutoShowForm.Visible && !FListVAuto.Focused)
            {
                SetValueSilent("", this.Text);
                FrmAutoShowForm.Hide();
                SetEventActive();
            }
            // A read-only, enabled box with text is also resolved on leave.
            if (this.Text != "" && this.Enabled && this.ReadOnly)
            {
                SetValueSilent("", this.Text);
            }
        }

        /// <summary>
        /// 输入时，处理下拉列表，系统事件未输入时也执行此函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onSelfKeyUp(object sender, KeyEventArgs e)
        {
            // Enter on an empty box forces a search, passing null event args, and moves focus into
            // an open list so arrow keys pick rows.
            if (e.KeyCode == Keys.Enter)
            {
                if (this.Text.Trim() == "")
                    OnTextChanged(null);
                if (FrmAutoShowForm.Visible) FListVAuto.Focus();
            }
            if (e.KeyCode == Keys.Escape)
            {
                if (FrmAutoShowForm.Visible) FrmAutoShowForm.Visible = false;
            }
        }



        /// <summary>
        /// 当输入值变化时，外部变量的响应事件
        /// </summary>
        public delegate void GetReturnValueEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised after a list selection and when focus leaves with the list open.
        /// </summary>
        public event GetReturnValueEventHandler GetReturnValue;
        private void SetEventActive()
        {
            if (GetReturnValue != null)
            {
                GetReturnValue(this, new EventArgs());
            }
        }

        /// <summary>
        /// 设置数据到显示控地
        /// </summary>
        /// <param name="sValue"></param>
        /// <param name="sText"></param>
        public void SetValueSilent(string sValue, string sText)
        {
            // The caller's bNotCheck is saved and restored at the end, so the nested call below
            // does not clear an outer suppression.
            bool bOldbNotCheck = bNotCheck;

            bNotCheck = true;
            this.Text = sText.Trim();
            this.ReturnValue = sValue.Trim();
            // Only text given: look up the row whose QueryField equals it and take its
            // ReturnValueField.
            if (ReturnValue == "" && this.Text != "")
            {
                try
                {
                    // ConvertToChineseSpell is switched off while the SQL is built and restored
                    // before it runs.
                    bool bConvertToChineseSpell = FSearcherPropertyCollector.ConvertToChineseSpell;
                    FSearcherPropertyCollector.ConvertToChineseSpell = false;
                    // Case-sensitive: only the exact lowercase "top 50" is widened to 500.
                    string strSQL = FSearcherPropertyCollector.SQL.Replace("top 50", "top 500");
                    // Each #...# segment is replaced with an always-true 1=1, so "where #x# and
                    // a=1" becomes "where  1=1  and a=1".
                    strSQL = System.Text.RegularExpressions.Regex.Replace(strSQL, "#[^##]+#", " 1=1 ");
                    // Single quotes are doubled so the text sits inside a SQL string literal.
                    string sTextSafe = sText.Replace("'", "''");
                    if (!String.IsNullOrEmpty(strSQL))
                    {
                        // A trailing ORDER BY is cut off and appended after the outer filter;
                        // Substring(0, orderIndex - 1) also drops the character before it. "select
                        // a from t order by a" becomes "select * from (select a from t) as t where
                        // Q='x' order by a".
                        if (strSQL.IndexOf("order by", StringComparison.OrdinalIgnoreCase)!=-1)
                        {
                            int orderIndex = strSQL.IndexOf("order by", StringComparison.OrdinalIgnoreCase);
                            string orderBy = string.Empty;
                            if (orderIndex != -1)
                            {
                                orderBy = strSQL.Substring(orderIndex, strSQL.Length - orderIndex);
                                strSQL = "select * from (" + strSQL.Substring(0, orderIndex - 1) + ") as t where " + FSearcherPropertyCollector.QueryField + "='" + sTextSafe + "' " + orderBy;
                            }
                        }
                        else
                        {
                            strSQL = "select * from (" + strSQL + ") as t   where " + FSearcherPropertyCollector.QueryField + "='" + sTextSafe + "'";
                        }
                    }
                    FSearcherPropertyCollector.ConvertToChineseSpell = bConvertToChineseSpell;

                    // Only the first table and its first row are used.
                    DataTable dt = SqlHelper.ExecuteDataSet(strSQL).Tables[0];
                    // Text is cleared first and stays empty when no row matches.
                    this.Text = "";
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        ReturnValue = dt.Rows[0][FSearcherPropertyCollector.ReturnValueField].ToString();
                        // The nested call takes the value branch and refills Text from the
                        // KeyField lookup.
                        SetValueSilent(ReturnValue, "");
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
            else
                if (ReturnValue != "")
                {
                    // Only a value given: look up the row whose KeyField equals it and show its
                    // QueryField; Text stays as passed if nothing matches. "top 50" is not widened
                    // here.
                    try
                    {
                        bool bConvertToChineseSpell = FSearcherPropertyCollector.ConvertToChineseSpell;
                        FSearcherPropertyCollector.ConvertToChineseSpell = false;
                        string strSQL = FSearcherPropertyCollector.SQL;
                        strSQL = System.Text.RegularExpressions.Regex.Replace(strSQL, "#[^##]+#", " 1=1 ");
                        string sValueSafe = ReturnValue.Replace("'", "''");
                        if (!String.IsNullOrEmpty(strSQL))
                        {
                           if (strSQL.IndexOf("order by", StringComparison.OrdinalIgnoreCase) != -1)
                            {
                                int orderIndex = strSQL.IndexOf("order by", StringComparison.OrdinalIgnoreCase);
                                string orderBy = string.Empty;
                                if (orderIndex != -1)
                                {
                                    orderBy = strSQL.Substring(orderIndex, strSQL.Length - orderIndex);
                                    strSQL = "select * from (" + strSQL.Substring(0, orderIndex - 1) + ") as t where " + FSearcherPropertyCollector.KeyField + "='" + sValueSafe + "' " + orderBy;
                                }
                            }
                            else
                            {
                                strSQL = "select * from (" + strSQL + ") as t   where " + FSearcherPropertyCollector.KeyField + "='" + sValueSafe + "'";
                            }
                        }
                        FSearcherPropertyCollector.ConvertToChineseSpell = bConvertToChineseSpell;

                        DataTable dt = SqlHelper.ExecuteDataSet(strSQL).Tables[0];
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            this.Text = dt.Rows[0][FSearcherPropertyCollector.QueryField].ToString();
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }
            // Restores the suppression state saved on entry.
            bNotCheck = bOldbNotCheck;
        }


        #endregion
    }
}
