// Stand-in for Infragistics.Win.UltraWinEditors.UltraOptionSet: one radio choice per item, built on Windows Forms.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraOptionSet : Control, ISupportInitialize
    {
        private const int ItemHeight = 20;
        private readonly List<RadioButton> buttons = new List<RadioButton>();
        private object value;

        public UltraOptionSet()
        {
            Items = new ValueListItemsCollection(this);
        }

        public ValueListItemsCollection Items { get; private set; }

        public Appearance ItemAppearance { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        public int ItemSpacingVertical { get; set; }

        /// <summary>
        /// The DataValue of the chosen item; null while nothing is chosen. Setting it chooses the item whose DataValue equals it.
        /// </summary>
        public object Value
        {
            get { return value; }
            set
            {
                this.value = value;
                foreach (RadioButton button in buttons)
                {
                    button.Checked = Equals(((ValueListItem)button.Tag).DataValue, value);
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        internal void AddItems(ValueListItem[] items)
        {
            foreach (ValueListItem item in items)
            {
                RadioButton button = new RadioButton();
                button.Text = item.DisplayText;
                button.Tag = item;
                button.CheckedChanged += delegate
                {
                    if (button.Checked)
                    {
                        value = item.DataValue;
                    }
                };
                buttons.Add(button);
                Controls.Add(button);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            for (int i = 0; i < buttons.Count; i++)
            {
                buttons[i].SetBounds(4, 4 + i * (ItemHeight + ItemSpacingVertical), Width - 8, ItemHeight);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // This stub always draws a solid ControlDark border and never reads BorderStyle or
            // ItemAppearance, whereas the Infragistics control draws itself according to those
            // settings.
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }

    /// <summary>
    /// The items of an UltraOptionSet.
    /// </summary>
    public class ValueListItemsCollection : List<ValueListItem>
    {
        private readonly UltraOptionSet owner;

        internal ValueListItemsCollection(UltraOptionSet owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Only AddRange creates radio buttons here, so items added through the inherited Add are
        /// never shown, unlike Infragistics, which shows every item in Items.
        /// </summary>
        public void AddRange(ValueListItem[] items)
        {
            base.AddRange(items);
            owner.AddItems(items);
        }
    }
}
