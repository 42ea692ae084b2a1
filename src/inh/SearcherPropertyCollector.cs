/*
 * Holds the search settings kept on an AutoSearcher: base SQL, field list, key and return fields,
 * row limit, popup size and match mode. It also turns a search text into a SQL query. GetQuerySql
 * wraps SQL as a derived table, turns each #...# placeholder in it into 1=1, and ORs together one
 * condition per entry of FieldPropertyList, shaped by SearchMatchWay. When ConvertToChineseSpell
 * is on and IsChina finds only ASCII characters in the text, each field is wrapped in dbo.p_getpy
 * before matching.
 */
using System;
using System.Text.RegularExpressions;

namespace ControlLib.inh
{
    public class SearcherPropertyCollector
    {
        /// <summary>
        /// Drives the WHERE clause of GetQuerySql, which adds one condition per entry using its
        /// FieldName. It must not be null when GetQuerySql runs.
        /// </summary>
        private TFieldPropertyData[] FFieldPropertyList;

        /// <summary>
        ///  存储显示字段列集合
        /// </summary>
        public TFieldPropertyData[] FieldPropertyList
        {
            get { return FFieldPropertyList; }
            set { FFieldPropertyList = value; }
        }

        /// <summary>
        /// 查询SQL语句
        /// </summary>
        public String QuerySQL
        {
            get { return FQuerySQL; }
            set { FQuerySQL = value; }
        }


        /// <summary>
        /// GetQuerySql builds from this value, not from QuerySQL, and rewrites it in place when it
        /// contains #...# placeholders.
        /// </summary>
        public String SQL
        {
            get { return FSQL; }
            set { FSQL = value; }
        }

        private String FQuerySQL = "";
        private String FSQL = "";


        /// <summary>
        /// Unlike the other string settings, this one starts as null rather than an empty string.
        /// </summary>
        private String FInitSQL;
        public String InitSQL
        {
            get => FInitSQL;
            set => FInitSQL = value;
        }

        /// <summary>
        /// 返回键字段
        /// </summary>
        public String KeyField
        {
            get { return FKeyField; }
            set { FKeyField = value; }
        }

        /// <summary>
        ///  查询字段
        /// </summary>
        public String QueryField
        {
            get { return FQueryField; }
            set { FQueryField = value; }
        }

        /// <summary>
        ///  备注字段
        /// </summary>
        public String RemarkField
        {
            get { return FRemarkField; }
            set { FRemarkField = value; }
        }

        /// <summary>
        ///  返回字段
        /// </summary>
        public String ReturnValueField
        {
            get { return FReturnValueField; }
            set { FReturnValueField = value; }
        }

        String FKeyField = "";

        String FQueryField = "";

        String FRemarkField = "";

        String FReturnValueField = "";

        /// <summary>
        /// 最大返回行数
        /// </summary>
        public int ReturnMaxCount
        {
            get { return FReturnMaxCount; }
            set { FReturnMaxCount = value; }
        }

        /// <summary>
        /// Defaults are 50 rows here, and 230 by 230 for the popup size below.
        /// </summary>
        private int FReturnMaxCount = 50;

        /// <summary>
        /// 是否支持拼音简码查询功能
        /// </summary>
        public Boolean ConvertToChineseSpell
        {
            get { return FConvertToChineseSpell; }
            set { FConvertToChineseSpell = value; }
        }

        private Boolean FConvertToChineseSpell = false;

        /// <summary>
        /// 查询窗口显示高度
        /// </summary>
        public int ShowFormHeight
        {
            get { return FShowFormHeight; }
            set { FShowFormHeight = value; }
        }

        private int FShowFormHeight = 230;

        /// <summary>
        /// 查询窗口显示宽度
        /// </summary>
        public int ShowFormWidth
        {
            get { return FShowFormWidth; }
            set { FShowFormWidth = value; }
        }

        private int FShowFormWidth = 230;


        public TSearchMatchWay SearchMatchWay
        {
            get
            {
                return FSearchMatchWay;
            }
            set
            {
                FSearchMatchWay = value;
            }
        }
        /// <summary>
        /// Fuzzy matching, anywhere in the field, is the default mode.
        /// </summary>
        private TSearchMatchWay FSearchMatchWay = TSearchMatchWay.swFuzzy;




        /// <summary>
        /// Returns true as soon as any character has a code of 128 or above. So 'ab中' gives true,
        /// while 'abc' or an empty string gives false. A null argument throws at CString.Length,
        /// and the length is written to the console on every call.
        /// </summary>
        public bool IsChina(string CString)
        {
            Console.WriteLine("{0}", CString.Length);
            bool BoolValue = false;
            for (int i = 0; i < CString.Length; i++)
            {
                if (CString[i] < 128)
                {
                    BoolValue = false;
                }
                else
                {
                    BoolValue = true;
                    break;
                }
            }
            return BoolValue;
        }



        /// <summary>
        /// 取得带WHERE条件的查询SQL语句字符串
        /// </summary>
        /// <returns></returns>
        public String GetQuerySql(String QueryValue, String text)
        {
            String QuerySql = "";
            String sqlFirst = "";
            String sqlWhere = "";

            // An empty RemarkField is filled from QueryField as a side effect, so RemarkField can
            // change after the first query.
            if (string.IsNullOrEmpty(FRemarkField) || FRemarkField == "") FRemarkField = FQueryField;

            // Each #...# span, meaning a run of non-# characters between two # signs, becomes 1=1,
            // so that condition is always true. For example, 'select * from t where #dept#'
            // becomes 'select * from t where  1=1 '. The result is stored back into FSQL, so the
            // placeholders are gone for later calls and for the SQL property.
            FSQL = Regex.Replace(FSQL, "#[^##]+#", " 1=1 ");

            // Null text is treated as empty, and each single quote is doubled so it stays inside
            // the SQL string literal; for example, O'Neil becomes O''Neil.
            text = (text ?? "").Replace("'", "''");

            sqlWhere = "";

            // The four modes differ only in the pattern: swFuzzy uses '%t%', swLeftFuzzy '%t'
            // (text at the end), swRightFuzzy 't%' (text at the start), and swFullEqual an exact =
            // 't'.
            switch (FSearchMatchWay)
            {
                case TSearchMatchWay.swFuzzy:
                    // Plain columns are used when the text has any non-ASCII character or
                    // conversion is off. Otherwise each column goes through dbo.p_getpy before the
                    // comparison; the same test repeats in every mode.
                    if (IsChina(text) || !FConvertToChineseSpell)
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            // The first condition is written without a leading or, and later ones
                            // are joined with or, so a match on any single field selects the row.
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + item.FieldName + " like '%" + text + "%'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or " + item.FieldName + " like '%" + text + "%'";
                        }
                    }
                    else
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + "dbo.p_getpy(" + item.FieldName + ") like '%" + text + "%'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or dbo.p_getpy(" + item.FieldName + ") like '%" + text + "%'";
                        }
                    }
                    break;
                case TSearchMatchWay.swLeftFuzzy:
                    if (IsChina(text) || !FConvertToChineseSpell)
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + item.FieldName + " like '%" + text + "'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or " + item.FieldName + " like '%" + text + "'";
                        }
                    }
                    else
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + "dbo.p_getpy(" + item.FieldName + ") like '%" + text + "'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or dbo.p_getpy(" + item.FieldName + ") like '%" + text + "'";
                        }
                    }
                    break;
                case TSearchMatchWay.swRightFuzzy:
                    if (IsChina(text) || !FConvertToChineseSpell)
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + item.FieldName + " like '" + text + "%'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or " + item.FieldName + " like '" + text + "%'";
                        }
                    }
                    else
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + "dbo.p_getpy(" + item.FieldName + ") like '" + text + "%'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or dbo.p_getpy(" + item.FieldName + ") like '" + text + "%'";
                        }
                    }
                    break;
                case TSearchMatchWay.swFullEqual:
                    if (IsChina(text) || !FConvertToChineseSpell)
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + item.FieldName + " = '" + text + "'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or " + item.FieldName + " = '" + text + "'";
                        }
                    }
                    else
                    {
                        foreach (TFieldPropertyData item in FieldPropertyList)
                        {
                            if (string.IsNullOrWhiteSpace(sqlWhere))
                            {
                                sqlWhere = sqlWhere + "dbo.p_getpy(" + item.FieldName + ") = '" + text + "'";
                                continue;
                            }
                            sqlWhere = sqlWhere + " or dbo.p_getpy(" + item.FieldName + ") = '" + text + "'";
                        }
                    }
                    break;
            }

            // The parentheses keep the OR chain together as one condition. For example, fields
            // Name and Code with swFuzzy, text ab and no conversion give: select * from (SQL)  tab
            // where (Name like '%ab%' or Code like '%ab%').
            sqlWhere = "(" + sqlWhere + ")";

            sqlFirst = "select * from (" + FSQL + ")  tab";

            QuerySql = sqlFirst + " where " + sqlWhere;

            return QuerySql;
        }

    }
}
