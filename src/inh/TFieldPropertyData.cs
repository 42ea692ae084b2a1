/*
 * Describes one column of the searcher: its caption, display width, database field name and
 * whether it is shown. GetQuerySql reads only FieldName and puts it verbatim into each condition,
 * so it must name a column that the base SQL returns.
 */
using System;

namespace ControlLib.inh
{
    /// <summary>
    /// 字段属性
    /// </summary>
    public class TFieldPropertyData
    {
        /// <summary>
        /// 字段标题
        /// </summary>
        public String FieldCaption
        {
            get
            {
                return FFieldCaption;
            }
            set
            {
                FFieldCaption = value;
            }
        }

        /// <summary>
        /// 字段宽度
        /// </summary>
        public int FieldWidth
        {
            get
            {
                return FFieldWidth;
            }
            set
            {
                FFieldWidth = value;
            }
        }

        /// <summary>
        /// 字段名称
        /// </summary>
        public String FieldName
        {
            get
            {
                return FFieldName;
            }
            set
            {
                FFieldName = value;
            }
        }

        /// <summary>
        /// 是否显示字段
        /// </summary>
        public Boolean ShowColumn
        {
            get
            {
                return FShowColumn;
            }
            set
            {
                FShowColumn = value;
            }
        }

        /// <summary>
        /// 声明定义
        /// </summary>
        private String FFieldCaption = "";

        /// <summary>
        /// Defaults are an empty caption and name, a width of 0, and the column shown.
        /// </summary>
        private int FFieldWidth = 0;

        private String FFieldName = "";

        private Boolean FShowColumn = true;
    }
}
