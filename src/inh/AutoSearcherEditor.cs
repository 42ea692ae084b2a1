/*
 * Supplies a modal designer editor for a property of an AutoSearcher. When the designer passes a
 * context with an instance and a service provider, EditValue takes the component's
 * SearcherPropertyCollector, or a new one with an empty field list. It shows that collector in an
 * FrmPropertySet dialog through IWindowsFormsEditorService and returns the dialog's collector when
 * the user confirms with OK. GetEditStyle reports Modal under the same context condition, so the
 * property grid offers a button that leads into EditValue. Without a usable context or service,
 * both methods fall back to base behaviour and the incoming value is returned unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using ControlLib.inh.autosearcher_Res;

namespace ControlLib.inh
{
    public class AutoSearcherEditor : UITypeEditor
    {
        public AutoSearcherEditor()
            : base()
        {
        }
        /// <summary>
        /// Modal is reported only when both the context and its Instance exist; otherwise the base
        /// UITypeEditor style applies, which offers no edit button.
        /// </summary>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
            System.ComponentModel.ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return System.Drawing.Design.UITypeEditorEditStyle.Modal;
            }

            return base.GetEditStyle(context);

        }
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context,
            System.IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = null;

            if ((context != null) && (context.Instance != null) && (provider != null))
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(
                    typeof(IWindowsFormsEditorService));

                if ((editorService != null) && (context.Instance != null))
                {
                    // The cast assumes the edited component is an AutoSearcher; any other instance
                    // type throws InvalidCastException here.
                    AutoSearcher searcher_component = (AutoSearcher)(context.Instance);

                    SearcherPropertyCollector PropertyCollector = searcher_component.searcherPropertyCollector;
                    // A new collector gets an empty array rather than null, because GetQuerySql
                    // iterates FieldPropertyList.
                    if (PropertyCollector == null)
                    {
                        PropertyCollector = new SearcherPropertyCollector();
                        PropertyCollector.FieldPropertyList = new TFieldPropertyData[] { };
                    }

                    FrmPropertySet inputForm = new FrmPropertySet(PropertyCollector);

                    //modal Dialog input
                    if (editorService.ShowDialog(inputForm) == DialogResult.OK)
                    {
                        // On any result other than OK, the collector that was handed to the dialog
                        // is the one returned.
                        PropertyCollector = inputForm.searcherPropertyCollector;
                    }

                    inputForm.Dispose();

                    // The incoming value is written back to the instance first; the collector
                    // returned below is what the designer then assigns as the new property value.
                    context.PropertyDescriptor.SetValue(context.Instance, value);

                    return PropertyCollector;

                }
            }
            return value;
        }
    }
}
