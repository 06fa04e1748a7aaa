/*
 * Runs Windows Forms updates on the thread that owns each control, so code on any thread can set
 * text, colors, selection, items, visibility and chart data. Most public methods have the same
 * shape. They check the element with UiElementCanBeManipulated and ask the private InvokeRequired.
 * Then they either act directly or call Control.Invoke on themselves through a matching private
 * delegate, so the checks run again on the UI thread and the direct branch is taken there. Invoke
 * is synchronous: callers block until the update is done, and bool results come back through it.
 * Tool strip items are not controls, so their calls go through the strip returned by
 * GetCurrentParent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Utils
{
    /// <summary>
    /// Holds no fields. Each call works only on the controls passed in. SetControlEnabledState,
    /// SetControlVisibility and SetControlCheckedState are also extension methods on Control.
    /// </summary>
    public static class GuiUtils
    {
        #region FORMS

        /// <summary>
        /// Reads DroppedDown on the UI thread through a captured local, so a worker thread gets the
        /// box's real state. Returns false when the box can't be manipulated, as if it were closed.
        /// </summary>
        public static bool ComboBoxIsOpen(ComboBox ctrl)
        {
            bool is_open = false;

            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl))
                {
                    ctrl.Invoke(new MethodInvoker(() => { is_open = ctrl.DroppedDown; }));
                }
                else
                {
                    is_open = ctrl.DroppedDown;
                }
            }

            return is_open;
        }

        #region COMBOBOX
        /// <summary>
        /// Indexes outside 0..Items.Count-1 are ignored, so with 3 items both 3 and -1 do nothing,
        /// and -1 can't clear the selection here. An index that is already selected is not assigned
        /// again.
        /// </summary>
        public static void SetComboSelectedIndex(ComboBox combo, int index)
        {
            if (UiElementCanBeManipulated(combo))
            {

                if (InvokeRequired(combo) != true)
                {
                    if (index >= 0 && index < combo.Items.Count && combo.SelectedIndex != index)
                    {
                        combo.SelectedIndex = index;
                    }
                }
                else
                {
                    // Invoke re-enters this same method on the UI thread, where the manipulability
                    // and thread checks run again and the direct branch is taken.
                    combo.Invoke(new SetComboSelectedIndexDelegate(SetComboSelectedIndex), new object[] { combo, index });
                }
            }
        }
        /// <summary>
        /// Control.Invoke takes a Delegate, so each marshalled method has a private delegate type
        /// with its exact signature, like this one, to wrap the method group.
        /// </summary>
        private delegate void SetComboSelectedIndexDelegate(ComboBox combo, int index);
        #endregion //COMBOBOX

        #region LISTCOMBO
        /// <summary>
        /// Removes every item but, unlike ListBoxClear, reports nothing back to the caller.
        /// </summary>
        public static void ClearComboBox(ComboBox ctrl)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Items.Clear();
                }
                else
                {
                    ctrl.Invoke(new ClearComboBoxDelegate(ClearComboBox), new object[] { ctrl });
                }
            }
        }
        private delegate void ClearComboBoxDelegate(ComboBox ctrl);

        /// <summary>
        /// Rebuilds the items only when they differ, then sets the selection. Returns true when the
        /// update ran on the UI thread. It returns false for null items, for a box that can't be
        /// manipulated, or for any exception, which is swallowed without being reported.
        /// </summary>
        public static bool ComboBoxSetItems<T>(ComboBox ctrl, List<T> items, object selected)
        {
            bool is_diferent = false;
            int i = 0;

            bool action_was_called = false;
            if (items != null && UiElementCanBeManipulated(ctrl))
            {

                if (InvokeRequired(ctrl) != true)
                {
                    try
                    {
                        //first we search something different
                        is_diferent = items.Count != ctrl.Items.Count;
                        i = 0;

                        // The lists differ when the counts differ or some new item is not found by
                        // Contains, which uses Equals. Order and repeats are not compared: items
                        // [A,B] against a box holding [B,A] leave the box as [B,A], and [A,A]
                        // against [A,B] also count as equal.
                        while (is_diferent == false && i < items.Count)
                        {
                            is_diferent = !ctrl.Items.Contains(items[i]);

                            i++;
                        }

                        if (is_diferent)
                        {
                            // Clearing first means the box ends up holding exactly items, in list
                            // order.
                            ctrl.Items.Clear();

                            for (i = 0; i < items.Count; i++)
                            {
                                ctrl.Items.Add(items[i]);
                            }
                        }

                        // Both operands are object, so this compares references. An equal value
                        // held in a different object, or any boxed value type, is assigned again.
                        if (ctrl.SelectedItem != selected)
                        {
                            ctrl.SelectedItem = selected;
                        }

                        action_was_called = true;
                    }
                    catch
                    {
                        // Any exception from the rebuild or the selection, including one from a
                        // selection handler, ends here and shows only as false.
                        action_was_called = false;
                    }
                }
                else
                {
                    // The bool returned by the re-entered call on the UI thread comes back boxed
                    // through Invoke.
                    action_was_called = (bool)ctrl.Invoke(new ComboBoxSetItemsDelegate<T>(ComboBoxSetItems<T>), new object[] { ctrl, items, selected });
                }
            }

            return action_was_called;
        }

        private delegate bool ComboBoxSetItemsDelegate<T>(ComboBox ctrl, List<T> items, object selected);

        #endregion LISTCOMBO

        #region LISTBOX
        /// <summary>
        /// Removes the item at SelectedIndex. With nothing selected (-1) the range check makes this
        /// a no-op. In a multi-select box only the item at SelectedIndex goes, even when several
        /// are selected.
        /// </summary>
        public static void ListBoxRemoveSelectedItem(ListBox ctrl)
        {
            if (UiElementCanBeManipulated(ctrl) && ctrl.SelectedIndex >= 0 && ctrl.SelectedIndex < ctrl.Items.Count)
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Items.RemoveAt(ctrl.SelectedIndex);
                }
                else
                {
                    ctrl.Invoke(new ListBoxRemoveSelectedItemDelegate(ListBoxRemoveSelectedItem), new object[] { ctrl });
                }
            }
        }

        private delegate void ListBoxRemoveSelectedItemDelegate(ListBox ctrl);

        /// <summary>
        /// Binds any object as DataSource, including null, which unbinds the list. No DisplayMember
        /// or ValueMember is set here.
        /// </summary>
        public static void setDataSource(ListBox ctrl, Object data)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.DataSource = data;
                }
                else
                {
                    ctrl.Invoke(new setDataSourceDelegate(setDataSource), new object[] { ctrl, data });
                }
            }
        }

        private delegate void setDataSourceDelegate(ListBox ctrl, Object data);
        #endregion LISTBOX

        #region CHECKEDLISTBOX
        /// <summary>
        /// Always replaces every item with items, each checked per the entry of checks at the same
        /// index. It returns false and leaves the box untouched when either list is null or their
        /// counts differ.
        /// </summary>
        public static bool CheckedListBoxSetItems<T>(CheckedListBox ctrl, List<T> items, List<bool> checks)
        {
            int index = 0;
            bool action_was_called = false;
            if (UiElementCanBeManipulated(ctrl) && items != null && checks != null && items.Count == checks.Count)
            {
                try
                {
                    if (InvokeRequired(ctrl) != true)
                    {
                        // TopIndex is saved before clearing and restored only if it still fits the
                        // new list. For example, a top of 12 with 10 new items is not restored.
                        index = ctrl.TopIndex;

                        ctrl.Items.Clear();

                        for (int i = 0; i < items.Count; i++)
                        {
                            ctrl.Items.Add(items[i], checks[i]);
                        }

                        if (index >= 0 && index < items.Count)
                        {
                            ctrl.TopIndex = index;
                        }

                        action_was_called = true;
                    }
                    else
                    {
                        action_was_called = (bool)ctrl.Invoke(new CheckedListBoxSetItemsDelegate<T>(CheckedListBoxSetItems<T>), new object[] { ctrl, items, checks });
                    }
                }
                catch (Exception e)
                {
                    // Exceptions on this thread, including a failing Invoke, are reported through
                    // ExceptionUtils and the method returns false.
                    ExceptionUtils.ReportProblem(e);
                }
            }

            return action_was_called;
        }

        private delegate bool CheckedListBoxSetItemsDelegate<T>(CheckedListBox ctrl, List<T> items, List<bool> checks);

        /// <summary>
        /// Adds one item on the calling thread, with no manipulability check or marshalling. A null
        /// ctrl or any other exception is reported and gives false.
        /// </summary>
        public static bool CheckedListBoxAddItem<T>(CheckedListBox ctrl, T item, bool is_checked)
        {
            bool action_was_called = false;
            try
            {
                ctrl.Items.Add(item, is_checked);
                action_was_called = true;
            }
            catch (Exception e)
            {
                ExceptionUtils.ReportProblem(e);
            }

            return action_was_called;
        }

        private delegate bool CheckedListBoxAddItemDelegate<T>(CheckedListBox ctrl, T item, bool is_checked);
        #endregion //CHECKEDLISTBOX

        #region LISTBOX
        /// <summary>
        /// True once SelectedItem was assigned on the UI thread. Exceptions, including ones from
        /// selection handlers, are reported and give false.
        /// </summary>
        public static bool ListBoxSetSelected(ListBox ctrl, Object selected)
        {
            bool action_was_called = false;
            if (UiElementCanBeManipulated(ctrl))
            {
                try
                {
                    if (InvokeRequired(ctrl) != true)
                    {
                        ctrl.SelectedItem = selected;
                        action_was_called = true;
                    }
                    else
                    {
                        action_was_called = (bool)ctrl.Invoke(new ListBoxSetSelectedDelegate(ListBoxSetSelected), new object[] { ctrl, selected });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }

            return action_was_called;
        }

        private delegate bool ListBoxSetSelectedDelegate(ListBox ctrl, Object selected);

        /// <summary>
        /// Passing -1 through ListBoxSetSelectedIndex deselects everything in both single- and
        /// multi-select modes.
        /// </summary>
        public static bool ListBoxClearSelection(ListBox ctrl)
        {
            return ListBoxSetSelectedIndex(ctrl, -1);
        }

        public static bool ListBoxSetSelectedIndex(ListBox ctrl, int selected_index)
        {
            bool action_was_called = false;
            if (UiElementCanBeManipulated(ctrl))
            {
                try
                {
                    if (InvokeRequired(ctrl) != true)
                    {
                        // A single-select box takes SelectedIndex directly. Other modes loop over
                        // all items and select only selected_index, so exactly one item, or none
                        // for -1, stays selected. With 4 items and index 2, items 0, 1 and 3 are
                        // deselected and 2 is selected.
                        if (ctrl.SelectionMode == SelectionMode.One)
                        {
                            ctrl.SelectedIndex = selected_index;
                        }
                        else
                        {
                            for (int i = 0; i < ctrl.Items.Count; i++)
                            {
                                ctrl.SetSelected(i, i == selected_index);
                            }
                        }

                        action_was_called = true;
                    }
                    else
                    {
                        action_was_called = (bool)ctrl.Invoke(new ListBoxSetSelectedIndexDelegate(ListBoxSetSelectedIndex), new object[] { ctrl, selected_index });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }

            return action_was_called;
        }

        private delegate bool ListBoxSetSelectedIndexDelegate(ListBox ctrl, int selected_index);

        /// <summary>
        /// True once Items.Clear ran on the UI thread; false when the box can't be manipulated.
        /// </summary>
        public static bool ListBoxClear(ListBox ctrl)
        {
            bool action_was_called = false;
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Items.Clear();
                    action_was_called = true;
                }
                else
                {
                    action_was_called = (bool)ctrl.Invoke(new ListBoxClearDelegate(ListBoxClear), new object[] { ctrl });
                }
            }

            return action_was_called;
        }

        private delegate bool ListBoxClearDelegate(ListBox ctrl);

        /// <summary>
        /// Scrolls so the selected item is in view, putting it at the top when it lies above
        /// TopIndex or past the last row that fits. Returns true whenever the direct branch ran,
        /// whether or not TopIndex moved.
        /// </summary>
        public static bool ListBoxEnsureSelectedIsVisible(ListBox listbox)
        {
            bool action_called = false;
            if (UiElementCanBeManipulated(listbox))
            {
                // Rows that fit are estimated as ClientSize.Height / (ItemHeight + 2) in integer
                // division. Height 100 and ItemHeight 13 give 6. With TopIndex 4, rows 4 to 9
                // count as visible, so a selection at 10 scrolls and one at 9 does not.
                if (InvokeRequired(listbox) != true)
                {
                    // calculate the number of items that fit in the listbox
                    int i = listbox.ClientSize.Height / (listbox.ItemHeight + 2);

                    // if there are items and the selected item is less than the top index
                    // or not less than the top index + the number of items that fit...
                    if ((listbox.Items.Count != 0) && (listbox.SelectedIndex < listbox.Items.Count))
                        if ((listbox.SelectedIndex < listbox.TopIndex) || (listbox.SelectedIndex >= (listbox.TopIndex + i)))
                        {
                            // to line the selected index up with the top of the box, we just
                            // set topindex to the selected index
                            listbox.TopIndex = listbox.SelectedIndex;
                            action_called = true;
                        }

                    // Set here as well, so the result is true even when no scrolling happened.
                    action_called = true;
                }
                else
                {
                    action_called=(bool)listbox.Invoke(new ListBoxEnsureSelectedIsVisibleDelegate(ListBoxEnsureSelectedIsVisible), new object[] { listbox });
                }
            }

            return action_called;
        }

        private delegate bool ListBoxEnsureSelectedIsVisibleDelegate(ListBox ctrl);

        /// <summary>
        /// Replaces all items with items, keeping the previous TopIndex when it still fits the new
        /// count. Null items does nothing. Unlike ComboBoxSetItems, it always rebuilds and returns
        /// no result.
        /// </summary>
        public static void ListBoxSetItems<T>(ListBox ctrl, List<T> items)
        {
            int i = 0;

            if (UiElementCanBeManipulated(ctrl) && items != null)
            {

                if (InvokeRequired(ctrl) != true)
                {
                    i = ctrl.TopIndex;

                    ctrl.Items.Clear();

                    for (int j = 0; j < items.Count; j++)
                    {
                        ctrl.Items.Add(items[j]);
                    }

                    if (i >= 0 && i < items.Count)
                    {
                        ctrl.TopIndex = i;
                    }
                }
                else
                {
                    ctrl.Invoke(new ListBoxSetItemsDelegate<T>(ListBoxSetItems<T>), new object[] { ctrl, items });
                }
            }
        }

        private delegate void ListBoxSetItemsDelegate<T>(ListBox ctrl, List<T> items);
        #endregion LISTBOX

        #region LISTVIEW

        /// <summary>
        /// Sets AllowDrop only. Drag event handlers are wired elsewhere.
        /// </summary>
        public static void SetListViewAllowDrop(ListView view, bool allow_drop)
        {
            if (UiElementCanBeManipulated(view))
            {
                if (InvokeRequired(view) != true)
                {
                    view.AllowDrop = allow_drop;
                }
                else
                {
                    view.Invoke(new SetListViewAllowDropDelegate(SetListViewAllowDrop), new object[] { view, allow_drop });
                }
            }
        }

        /// <summary>
        /// Returns clones of the items in a collection owned by a new ListView that is never shown,
        /// so the caller gets copies instead of the live control's items. Returns null when the
        /// view can't be manipulated. The clones are made on the UI thread and handed back through
        /// Invoke.
        /// </summary>
        public static ListView.ListViewItemCollection GetListViewItems(ListView lstview)
        {
            ListView.ListViewItemCollection cloned_lstview = null;
            if (UiElementCanBeManipulated(lstview))
            {
                if (InvokeRequired(lstview) != true)
                {
                    cloned_lstview = new ListView.ListViewItemCollection(new ListView());
                    foreach (ListViewItem lvi in lstview.Items)
                    {
                        cloned_lstview.Add(((ListViewItem)lvi.Clone()));
                    }
                }
                else
                {
                    cloned_lstview = (ListView.ListViewItemCollection)lstview.Invoke(new GetListViewItemsDelegate(GetListViewItems), new object[] { lstview });
                }
            }
            return cloned_lstview;
        }

        private delegate void SetListViewAllowDropDelegate(ListView view, bool allow_drop);
        private delegate ListView.ListViewItemCollection GetListViewItemsDelegate(ListView lstview);

        /// <summary>
        /// index and column must be valid for Items and the item's SubItems, or the indexer throws
        /// to the caller. The text is written only when a culture-sensitive, case-sensitive compare
        /// finds it different.
        /// </summary>
        public static void SetText(ListView list, int index, int column, string new_text)
        {
            if (UiElementCanBeManipulated(list))
            {
                if (InvokeRequired(list) != true)
                {
                    if (string.Compare(list.Items[index].SubItems[column].Text, new_text) != 0)
                    {
                        list.Items[index].SubItems[column].Text = new_text;
                    }
                }
                else
                {
                    list.Invoke(new SetListViewTextDelegate(SetText), new object[] { list, index, column, new_text });
                }
            }
        }

        /// <summary>
        /// Replaces the Tag of the item at index. An invalid index throws to the caller.
        /// </summary>
        public static void SetTag(ListView list, int index, Object tag)
        {
            if (UiElementCanBeManipulated(list))
            {

                if (InvokeRequired(list) != true)
                {
                    list.Items[index].Tag = tag;
                }
                else
                {
                    list.Invoke(new SetTagDelegate(SetTag), new object[] { list, index, tag });
                }
            }
        }

        private delegate void SetListViewTextDelegate(ListView list, int index, int column, string new_text);
        private delegate void SetTagDelegate(ListView list, int index, Object tag);

        /// <summary>
        /// Compares two collections by item Text only, ignoring order but counting duplicates,
        /// case-sensitively. ["a","b","a"] against ["a","a","b"] gives true, ["a","b"] against
        /// ["a","c"] gives false, and two empty collections give true. Different counts give false
        /// without comparing. The texts are copied into scratch collections, each owned by a hidden
        /// ListView of its own, so the inputs are never modified. Cost grows with the square of the
        /// count.
        /// </summary>
        public static bool ListViewItemCollectionContainSameElements(ListView.ListViewItemCollection list1_original, ListView.ListViewItemCollection list2_original)
        {
            bool contain_same = false;
            // Each scratch collection needs an owning ListView. Both of these are disposed before
            // returning.
            ListView dummy = new ListView();
            ListView dummy2 = new ListView();

            if (list1_original.Count == list2_original.Count)
            {
                ListView.ListViewItemCollection list1 = new ListView.ListViewItemCollection(dummy);
                ListView.ListViewItemCollection list2 = new ListView.ListViewItemCollection(dummy2);

                // Each Add(string) makes a new ListViewItem carrying only the text, so subitems,
                // tags and check states play no part in the comparison.
                for (int i = 0; i < list1_original.Count && i < list2_original.Count; i++)
                {
                    list1.Add(list1_original[i].Text);
                    list2.Add(list2_original[i].Text);
                }

                contain_same = true;

                // Each pass takes the first remaining text of list1 and looks for it in list2. The
                // first equal text found is removed from both lists. If none matches, contain_same
                // stays false and the loop stops: ["a","b"] against ["b","c"] stops on "a".
                while (contain_same == true && list1.Count > 0 && list2.Count == list1.Count)
                {
                    ListViewItem i = list1[0];

                    contain_same = false;

                    for (int j = 0; contain_same == false && j < list2.Count; j++)
                    {
                        ListViewItem k = list2[j];

                        // The third argument, false, means the comparison is case-sensitive, so
                        // "A" and "a" do not pair.
                        if (string.Compare(i.Text, k.Text, false) == 0)
                        {
                            list1.RemoveAt(0);
                            list2.RemoveAt(j);

                            contain_same = true;
                        }
                    }
                }

                // True only if every text in list1 was paired off, leaving both scratch lists
                // empty.
                contain_same = contain_same && list1.Count == list2.Count && list1.Count == 0;

                try
                {
                    // Errors from clearing are ignored so that the dummy views are still disposed
                    // below.
                    list1.Clear();
                    list2.Clear();
                }
                catch
                {
                }
            }

            // The hidden ListViews are disposed even when the counts differed and no scratch
            // collections were built.
            try
            {
                dummy.Dispose();
                dummy2.Dispose();
            }
            catch
            {
            }
            return contain_same;
        }

        #endregion LISTVIEW

        #region TEXTBOX
        /// <summary>
        /// Skips empty text and text that already parses as an int. So "-5" is left alone, while
        /// "12a3" is replaced with what StringUtils.RemoveNonNumericChars returns. SetText then
        /// marshals the write.
        /// </summary>
        public static void RemoveNonNumericChars(TextBoxBase text_box)
        {
            Form form;
            int temp;
            if (UiElementCanBeManipulated(text_box, out form) && text_box.Text.Length > 0 && !int.TryParse(text_box.Text, out temp))
            {
                SetText(text_box, StringUtils.RemoveNonNumericChars(text_box.Text));
            }
        }

        /// <summary>
        /// Always passes the text through StringUtils.RemoveNonHexChars. SetText then skips the
        /// write when nothing changed.
        /// </summary>
        public static void RemoveNonHexChars(TextBoxBase text_box)
        {
            Form form;
            if (UiElementCanBeManipulated(text_box, out form))
            {
                SetText(text_box, StringUtils.RemoveNonHexChars(text_box.Text));
            }
        }

        /// <summary>
        /// Appends at the end through TextBoxBase.AppendText, which adds no separator or newline of
        /// its own.
        /// </summary>
        public static void AppendText(TextBoxBase text_box, string new_line)
        {
            Form form;
            if (UiElementCanBeManipulated(text_box, out form))
            {
                if (InvokeRequired(text_box) != true)
                {
                    text_box.AppendText(new_line);
                }
                else
                {
                    text_box.Invoke(new AppendTextDelegate(AppendText), new object[] { text_box, new_line });
                }
            }
        }

        /// <summary>
        /// Appends new_line and colors only that span, then leaves an empty selection at the end,
        /// so later appends or typing don't reuse the colored selection. Exceptions are caught only
        /// on the marshalled branch. On the UI thread they reach the caller.
        /// </summary>
        public static void AppendText(RichTextBox text_box, string new_line, Color color)
        {
            Form form;
            if (UiElementCanBeManipulated(text_box, out form))
            {
                if (InvokeRequired(text_box) != true)
                {
                    // The length before appending marks where the new text begins. With 10
                    // characters and new_line "abc", characters 10 to 12 are selected and colored.
                    int start_index = text_box.TextLength;

                    text_box.AppendText(new_line);
                    text_box.Select(start_index, new_line.Length);
                    text_box.SelectionColor = color;

                    // Moves the caret to the end with nothing selected.
                    text_box.Select(text_box.Text.Length, 0);
                }
                else
                {
                    try
                    {
                        text_box.Invoke(new AppendTextWColorDelegate(AppendText), new object[] { text_box, new_line, color });
                    }
                    catch (Exception e)
                    {
                        ExceptionUtils.ReportProblem(e);
                    }
                }
            }
        }

        /// <summary>
        /// Writes ReadOnly without comparing first. SetReadonlyState below skips unchanged values
        /// instead.
        /// </summary>
        public static void SetTextBoxReadOnlyState(TextBox text_box, bool is_read_only)
        {
            Form form;
            if (UiElementCanBeManipulated(text_box, out form))
            {
                if (InvokeRequired(text_box) != true)
                {
                    text_box.ReadOnly = is_read_only;
                }
                else
                {
                    text_box.Invoke(new SetTextBoxReadOnlyStateDelegate(SetTextBoxReadOnlyState), new object[] { text_box, is_read_only });
                }
            }
        }

        /// <summary>
        /// A multiline box moves the caret to the end and scrolls to it. A single-line box only
        /// places an empty selection at the end.
        /// </summary>
        public static void ScrollTextBoxToLastData(TextBoxBase text_box)
        {
            Form form;
            if (UiElementCanBeManipulated(text_box, out form))
            {
                if (InvokeRequired(text_box) != true)
                {
                    if (text_box.Multiline)
                    {
                        text_box.SelectionStart = text_box.TextLength;
                        text_box.ScrollToCaret();
                    }
                    else
                    {
                        text_box.Select(text_box.Text.Length, 0);
                    }
                }
                else
                {
                    text_box.Invoke(new ScrollTextBoxToLastDataDelegate(ScrollTextBoxToLastData), new object[] { text_box });
                }
            }
        }

        /// <summary>
        /// Same effect as SetTextBoxReadOnlyState, but it writes ReadOnly only when the value
        /// changes.
        /// </summary>
        public static void SetReadonlyState(TextBox text_box, bool is_readonly)
        {
            if (UiElementCanBeManipulated(text_box))
            {
                if (InvokeRequired(text_box) != true)
                {
                    if (text_box.ReadOnly != is_readonly)
                    {
                        text_box.ReadOnly = is_readonly;
                    }
                }
                else
                {
                    text_box.Invoke(new SetReadonlyStateDelegate(SetReadonlyState), new object[] { text_box, is_readonly });
                }
            }
        }
        #endregion //TEXTBOX

        #region TOOLSTRIP
        /// <summary>
        /// ToolStripItem has no window handle of its own, so the test runs against the strip it
        /// currently sits on.
        /// </summary>
        public static bool UiElementCanBeManipulated(ToolStripItem item)
        {
            Form form;
            return UiElementCanBeManipulated(item, out form);
        }
        /// <summary>
        /// True when the item sits on an undisposed strip, that strip or its form is live with a
        /// handle, and the item itself is not disposed. An item not currently on any strip gives
        /// false. form is assigned only when the strip has no handle and the check falls back to
        /// FindForm; otherwise it stays null.
        /// </summary>
        public static bool UiElementCanBeManipulated(ToolStripItem item, out Form form)
        {
            bool bCanBeManipulated = false;
            form = null;
            if (item != null)
            {
                ToolStrip current_parent = item.GetCurrentParent();
                if (current_parent != null && current_parent.IsDisposed == false)
                {
                    if (current_parent.IsHandleCreated == true || ((form = current_parent.FindForm()) != null && form.IsDisposed == false && form.IsHandleCreated == true))
                    {
                        if (item.IsDisposed == false)
                        {
                            bCanBeManipulated = true;
                        }
                    }
                }
            }

            return bCanBeManipulated;
        }

        /// <summary>
        /// Marshals through the owning strip. Values outside Minimum..Maximum are ignored, not
        /// clamped: with 0..100, a value of 150 leaves the bar unchanged.
        /// </summary>
        public static void SetProgressBarValue(ToolStripProgressBar progress_bar, int value)
        {
            if (UiElementCanBeManipulated(progress_bar))
            {
                if (InvokeRequired(progress_bar.GetCurrentParent()) != true)
                {
                    if (progress_bar.Value != value && progress_bar.Minimum <= value && progress_bar.Maximum >= value)
                    {
                        progress_bar.Value = value;
                    }
                }
                else
                {
                    progress_bar.GetCurrentParent().Invoke(new SetToolStripProgressBarValueDelegate(SetProgressBarValue), new object[] { progress_bar, value });
                }
            }
        }

        /// <summary>
        /// The color is compared on the calling thread before marshalling. The whole call sits in a
        /// try, so any exception, including a failing Invoke, is reported instead of thrown.
        /// </summary>
        public static void SetControlBackcolor(ToolStripItem item, Color color)
        {
            try
            {
                if (UiElementCanBeManipulated(item) && item.BackColor != color)
                {
                    ToolStrip current_parent = item.GetCurrentParent();
                    if (current_parent != null)
                    {
                        if (InvokeRequired(current_parent) == false)
                        {
                            item.BackColor = color;
                        }
                        else
                        {
                            current_parent.Invoke(new SetToolstripBackcolorDelegate(SetControlBackcolor), new object[] { item, color });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionUtils.ReportProblem(e);
            }
        }

        /// <summary>
        /// Gives false without touching the label when ctrl or image is null. Returns true once the
        /// image was assigned on the UI thread.
        /// </summary>
        public static bool SetImage(StatusStrip strip, ToolStripStatusLabel ctrl, Image image)
        {
            bool action_called = false;
            if (ctrl != null && image != null && UiElementCanBeManipulated(strip))
            {
                if (InvokeRequired(strip) != true)
                {
                    ctrl.Image = image;
                    action_called = true;
                }
                else
                {
                    action_called = (bool)ctrl.GetCurrentParent().Invoke(new SetImageDelegate(SetImage), new object[] { strip, ctrl, image });
                }
            }

            return action_called;
        }

        /// <summary>
        /// Compares before marshalling to avoid an Invoke when the text already matches. It
        /// compares again on the UI thread before writing.
        /// </summary>
        public static void SetToolStripText(ToolStripItem item, string new_text)
        {
            if (UiElementCanBeManipulated(item) && string.Compare(item.Text, new_text) != 0)
            {
                ToolStrip current_parent = item.GetCurrentParent();
                if (current_parent != null)
                {
                    if (InvokeRequired(current_parent) == false)
                    {
                        if (string.Compare(item.Text, new_text) != 0)
                        {
                            item.Text = new_text;
                        }
                    }
                    else
                    {
                        current_parent.Invoke(new SetToolStripTextDelegate(SetToolStripText), new object[] { item, new_text });
                    }
                }
            }
        }

        /// <summary>
        /// Marshals through the menu item's current parent strip and writes Enabled only when it
        /// changes.
        /// </summary>
        public static void SetControlEnabledState(ToolStripMenuItem ctrl, bool enabled)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl.GetCurrentParent()) == false)
                {
                    if (ctrl.Enabled != enabled)
                    {
                        ctrl.Enabled = enabled;
                    }
                }
                else
                {
                    ctrl.GetCurrentParent().Invoke(new SetToolStripItemEnabledStateDelegate(SetControlEnabledState), new object[] { ctrl, enabled });
                }
            }
        }

        /// <summary>
        /// Calls SetControlVisibility with false. ShowControl below passes true.
        /// </summary>
        public static void HideControl(ToolStripMenuItem ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, false);
        }

        public static void ShowControl(ToolStripMenuItem ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Sets Visible on the menu item through its strip's thread. There is no try here, so
        /// exceptions reach the caller, through Invoke when marshalled.
        /// </summary>
        public static void SetControlVisibility(ToolStripMenuItem ctrl, bool is_visible)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl.GetCurrentParent()) == false)
                {
                    ctrl.Visible = is_visible;
                }
                else
                {
                    ctrl.GetCurrentParent().Invoke(new SetToolStripVisibilityDelegate(SetControlVisibility), new object[] { ctrl, is_visible });
                }
            }
        }

        public static void HideControl(ToolStripStatusLabel ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, false);
        }

        public static void ShowControl(ToolStripStatusLabel ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Same as the menu-item overload, except that exceptions are reported instead of thrown.
        /// </summary>
        public static void SetControlVisibility(ToolStripStatusLabel ctrl, bool is_visible)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                try
                {
                    if (InvokeRequired(ctrl.GetCurrentParent()) == false)
                    {
                        ctrl.Visible = is_visible;
                    }
                    else
                    {
                        ctrl.GetCurrentParent().Invoke(new SetToolStripLabelVisibilityDelegate(SetControlVisibility), new object[] { ctrl, is_visible });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }
        }

        public static void EnableControl(ToolStripMenuItem ctrl)
        {
            GuiUtils.SetControlEnabledState(ctrl, true);
        }

        public static void DisableControl(ToolStripMenuItem ctrl)
        {
            GuiUtils.SetControlEnabledState(ctrl, false);
        }

        private delegate void SetToolStripItemEnabledStateDelegate(ToolStripMenuItem ctrl, bool enabled);

        private delegate void SetToolStripVisibilityDelegate(ToolStripMenuItem ctrl, bool is_visible);
        private delegate void SetToolStripLabelVisibilityDelegate(ToolStripStatusLabel ctrl, bool is_visible);

        /// <summary>
        /// SetToolstripBackcolorDelegate also serves SetControlForecolor(ToolStripItem), since the
        /// two signatures match.
        /// </summary>
        private delegate void SetToolstripBackcolorDelegate(ToolStripItem item, Color color);
        private delegate void SetToolStripTextDelegate(ToolStripItem item, string new_text);
        private delegate void SetToolStripProgressBarValueDelegate(ToolStripProgressBar progress_bar, int value);
        private delegate bool SetImageDelegate(StatusStrip strip, ToolStripStatusLabel ctrl, Image image);
        #endregion

        #region FORM

        /// <summary>
        /// True for an undisposed control that has a handle, or whose form is live with one. A
        /// control placed on a shown form but not yet created itself passes, and InvokeRequired
        /// then finds an owner through its parents. form is assigned only on that fallback path, so
        /// it stays null when the control has its own handle.
        /// </summary>
        public static bool UiElementCanBeManipulated(Control control, out Form form)
        {
            bool bCanBeManipulated = false;
            form = null;
            if (control != null && control.IsDisposed == false)
            {
                if (control.IsHandleCreated == true || ((form = control.FindForm()) != null && form.IsDisposed == false && form.IsHandleCreated == true))
                {
                    bCanBeManipulated = true;
                }
            }

            return bCanBeManipulated;
        }

        public static bool UiElementCanBeManipulated(Control control)
        {
            Form form;
            return UiElementCanBeManipulated(control, out form);
        }

        /// <summary>
        /// Requires the form's own handle, not the fallback used by UiElementCanBeManipulated.
        /// Returns true once Close was called, even if a FormClosing handler cancels the close.
        /// Exceptions are reported and give false.
        /// </summary>
        public static bool CloseForm(Form form)
        {
            bool action_called = false;
            if (form != null && form.IsDisposed == false && form.IsHandleCreated == true)
            {
                try
                {
                    if (InvokeRequired(form) != true)
                    {
                        form.Close();
                        action_called = true;
                    }
                    else
                    {
                        action_called = (bool)form.Invoke(new CloseFormDelegate(CloseForm), new object[] { form });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }

            return action_called;
        }

        private delegate bool CloseFormDelegate(Form form);
        #endregion


        #region TABCONTROL
        /// <summary>
        /// A null page gives false. Exceptions, including ones from tab-change handlers, are
        /// reported and give false.
        /// </summary>
        public static bool SetSelectedTab(TabControl ctrl, TabPage page)
        {
            bool action_called = false;
            if (page != null && UiElementCanBeManipulated(ctrl))
            {
                try
                {
                    if (InvokeRequired(ctrl) != true)
                    {
                        ctrl.SelectedTab = page;
                        action_called = true;
                    }
                    else
                    {
                        action_called = (bool)ctrl.Invoke(new SetSelectedTabDelegate(SetSelectedTab), new object[] { ctrl, page });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }

            return action_called;
        }

        private delegate bool SetSelectedTabDelegate(TabControl ctrl, TabPage page);
        #endregion TABCONTROL


        #region general function
        /// <summary>
        /// Runs Method synchronously on the UI thread. Any exception is traced, reported and gives
        /// false, whether it was thrown directly or rethrown by Invoke after Method failed on the
        /// UI thread.
        /// </summary>
        /// <summary>
        /// InvokeRequired as .NET answers it: a control that has no handle yet is asked through
        /// the nearest parent that has one. Mono asks only the control itself (and its Invoke then
        /// runs on the calling thread), so a hidden control set from a worker thread got its handle
        /// on that thread, and every later Invoke on it waited forever. Its handle is made on the
        /// window's thread instead.
        /// </summary>
        private static bool InvokeRequired(Control ctrl)
        {
            Control owner = ctrl;
            while (owner != null && !owner.IsHandleCreated) owner = owner.Parent;
            // With no handle anywhere up the chain there is nothing to marshal to, so the caller
            // acts on its own thread.
            if (owner == null || !owner.InvokeRequired) return false;
            // Reading Handle inside the owner's Invoke forces the window to be created on the
            // owner's thread. ToString only turns the read into a statement.
            if (!ctrl.IsHandleCreated) owner.Invoke(new Action(() => ctrl.Handle.ToString()));
            return true;
        }

        /// <summary>
        /// When marshalled, the re-entered call on the UI thread catches and reports Method's
        /// exception itself, then hands false back through Invoke. This outer catch therefore sees
        /// errors from Invoke itself, or from Method on the direct branch.
        /// </summary>
        public static bool CallMethodThatUpdatesControlUI(Control control,Action Method)
        {
            bool action_successful = false;

            try
            {
                if (UiElementCanBeManipulated(control))
                {
                    if (InvokeRequired(control) != true)
                    {
                        Method();
                        action_successful = true;
                    }
                    else
                    {
                        action_successful = (bool)control.Invoke(new CallMethodThatUpdatesControlUIDelegate(CallMethodThatUpdatesControlUI), new object[] { control, Method});
                    }
                }          
            }
            catch (Exception e)
            {
                DebugUtils.Trace("Exception in CallMethodThatUpdatesControlUI");
                ExceptionUtils.ReportProblem(e);
            }

            return action_successful;
        }

        /// <summary>
        /// Unlike the Action overload, nothing is caught here. An exception from do_action reaches
        /// the caller, through Invoke when marshalled. A control that can't be manipulated is
        /// traced and gives false.
        /// </summary>
        public static bool CallMethodThatUpdatesControlUI<T>(Control control, Action<T> do_action, T param)
        {
            bool action_called = false;

            if (UiElementCanBeManipulated(control))
            {
                if (InvokeRequired(control) != true)
                {
                    do_action(param);

                    action_called = true;
                }
                else
                {
                    action_called = (bool)control.Invoke(new CallMethodThatUpdatesControlUIDelegate<T>(CallMethodThatUpdatesControlUI<T>), new object[] { control, do_action, param });
                }
            }
            else
            {
                DebugUtils.Trace("Function CallMethodThatUpdatesControlUI<T> called with invalid params or before UI was ready. FAILED");
            }

            return action_called;
        }

        private delegate bool CallMethodThatUpdatesControlUIDelegate(Control control, Action Method);
        private delegate bool CallMethodThatUpdatesControlUIDelegate<T>(Control control, Action<T> do_action, T param);
        #endregion //general function

        #region DATAGRIDVIEW
        /// <summary>
        /// A null datatable unbinds the grid.
        /// </summary>
        public static void setDataSource(DataGridView dataGrid,DataTable datatable)
        {
            if (UiElementCanBeManipulated(dataGrid))
            {
                if (InvokeRequired(dataGrid) != true)
                {                    
                    dataGrid.DataSource = datatable;
                }
                else
                {
                    dataGrid.Invoke(new setDataSourceGridViewDelegate(setDataSource), new object[] { dataGrid, datatable });
                }
            }
        }

        private delegate void setDataSourceGridViewDelegate(DataGridView dataGrid, DataTable datatable);
        #endregion //DATAGRIDVIEW

        public static void SetLocation(Label label,System.Drawing.Point point)
        {
            if (UiElementCanBeManipulated(label))
            {
                if (InvokeRequired(label) != true)
                {
                    label.Location = point;
                }
                else
                {
                    label.Invoke(new SetLocationDelegate(SetLocation), new object[] { label, point });
                }
            }
        }

        /// <summary>
        /// Writes only when a culture-sensitive, case-sensitive compare finds a difference.
        /// Exceptions are reported, not thrown. The ListView overload above sets subitem text
        /// instead.
        /// </summary>
        public static void SetText(Control control, string new_text)
        {
            if (UiElementCanBeManipulated(control))
            {
                try
                {
                    if (InvokeRequired(control) != true)
                    {
                        if (string.Compare(control.Text, new_text) != 0)
                        {
                            control.Text = new_text;
                        }
                    }
                    else
                    {
                        control.Invoke(new SetTextDelegate(SetText), new object[] { control, new_text });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }
            }
        }

        public static void SetTag(Button button, object new_tag)
        {
            if (UiElementCanBeManipulated(button))
            {
                if (InvokeRequired(button) != true)
                {
                    button.Tag = new_tag;
                }
                else
                {
                    button.Invoke(new SetButtonTagDelegate(SetTag), new object[] { button, new_tag });
                }
            }
        }

        /// <summary>
        /// Values outside Minimum..Maximum are ignored, not clamped. An equal value is not written
        /// again.
        /// </summary>
        public static void SetProgressBarValue(ProgressBar progress_bar, int value)
        {
            if (UiElementCanBeManipulated(progress_bar))
            {
                if (InvokeRequired(progress_bar) != true)
                {
                    if (progress_bar.Value != value && progress_bar.Minimum <= value && progress_bar.Maximum >= value)
                    {
                        progress_bar.Value = value;
                    }
                }
                else
                {
                    progress_bar.Invoke(new SetProgressBarValueDelegate(SetProgressBarValue), new object[] { progress_bar, value });
                }
            }
        }

        public static void SetControlBackcolor(Control ctrl, Color color)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    if (ctrl.BackColor != color)
                    {
                        ctrl.BackColor = color;
                    }
                }
                else
                {
                    ctrl.Invoke(new SetControlColorDelegate(SetControlBackcolor), new object[] { ctrl, color });
                }
            }
        }

        /// <summary>
        /// Applies each (control, color) pair separately, each with its own checks and marshalling.
        /// A null array throws to the caller.
        /// </summary>
        public static void SetControlForecolor(Tuple<Control, Color>[] control_colors)
        {
            foreach (var kv in control_colors)
            {
                SetControlForecolor(kv.Item1, kv.Item2);
            }
        }

        public static void SetControlForecolor(Control ctrl, Color color)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    if (ctrl.ForeColor != color)
                    {
                        ctrl.ForeColor = color;
                    }
                }
                else
                {
                    ctrl.Invoke(new SetControlColorDelegate(SetControlForecolor), new object[] { ctrl, color });
                }
            }
        }

        /// <summary>
        /// Marshals through the item's current parent. An item on no strip fails the manipulability
        /// check and is left as is.
        /// </summary>
        public static void SetControlForecolor(ToolStripItem item, Color color)
        {
            if (UiElementCanBeManipulated(item) && item.ForeColor != color)
            {
                var current_parent = item.GetCurrentParent();
                if (current_parent != null)
                {
                    if (InvokeRequired(current_parent) == false)
                    {
                        item.ForeColor = color;
                    }
                    else
                    {
                        current_parent.Invoke(new SetToolstripBackcolorDelegate(SetControlForecolor), new object[] { item, color });
                    }
                }                
            }
        }

        public static void EnableControl(Control ctrl)
        {
            GuiUtils.SetControlEnabledState(ctrl, true);
        }

        public static void DisableControl(Control ctrl)
        {
            GuiUtils.SetControlEnabledState(ctrl, false);
        }

        /// <summary>
        /// Extension method. When the control's exact type is GroupBox or Panel, its children are
        /// set first, recursing into nested ones. Subclasses such as FlowLayoutPanel fail the
        /// exact-type test and only the container itself is set. The control is then set on its own
        /// thread, and exceptions are reported.
        /// </summary>
        public static void SetControlEnabledState(this Control ctrl, bool enabled)
        {
            Type[] panel_like_types = new Type[] { typeof(GroupBox), typeof(Panel) };


            if (UiElementCanBeManipulated(ctrl))
            {
                foreach (var t in panel_like_types)
                {
                    if (ctrl.GetType() == t)
                    {
                        // Children are visited on the calling thread, and each recursive call does
                        // its own marshalling.
                        foreach (var c in ctrl.Controls)
                        {
                            GuiUtils.SetControlEnabledState((Control)c, enabled);
                        }
                    }
                }

                try
                {
                    if (InvokeRequired(ctrl) != true)
                    {
                        if (ctrl.Enabled != enabled)
                        {
                            ctrl.Enabled = enabled;
                        }
                    }
                    else
                    {
                        ctrl.Invoke(new SetControlEnabledStateDelegate(SetControlEnabledState), new object[] { ctrl, enabled });
                    }
                }
                catch (Exception e)
                {
                    ExceptionUtils.ReportProblem(e);
                }

            }

        }

        /// <summary>
        /// Detaches ctrl from its Parent's Controls, or from its form's Controls when it has no
        /// Parent. The control is not disposed and can be added elsewhere.
        /// </summary>
        public static void RemoveControl(Control ctrl)
        {
            Form form;
            if (UiElementCanBeManipulated(ctrl, out form))
            {
                if (ctrl.Parent != null)
                {
                    if (InvokeRequired(ctrl.Parent) != true)
                    {
                        ctrl.Parent.Controls.Remove(ctrl);
                    }
                    else
                    {
                        // Invoke on ctrl re-enters with the same checks on the UI thread.
                        ctrl.Invoke(new RemoveControlDelegate(RemoveControl), new object[] { ctrl });
                    }
                }
                else
                {
                    if (InvokeRequired(form) != true)
                    {
                        form.Controls.Remove(ctrl);
                    }
                    else
                    {
                        ctrl.Invoke(new RemoveControlDelegate(RemoveControl), new object[] { ctrl });
                    }
                }
            }
        }

        /// <summary>
        /// Hides each control in turn, each marshalled on its own. A null array throws.
        /// </summary>
        public static void HideControl(Control[] controls)
        {
            foreach (Control c in controls)
            {
                GuiUtils.HideControl(c);
            }
        }

        public static void HideControl(Control ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, false);
        }

        public static void ShowControl(Control[] controls)
        {
            foreach (Control c in controls)
            {
                GuiUtils.ShowControl(c);
            }
        }

        public static void ShowControl(Control ctrl)
        {
            GuiUtils.SetControlVisibility(ctrl, true);
        }

        /// <summary>
        /// Extension method. The Control overloads of HideControl and ShowControl both end up here.
        /// </summary>
        public static void SetControlVisibility(this Control ctrl, bool is_visible)
        {
            if (UiElementCanBeManipulated(ctrl))
            {

                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Visible = is_visible;
                }
                else
                {
                    ctrl.Invoke(new SetControlVisibilityDelegate(SetControlVisibility), new object[] { ctrl, is_visible });
                }
            }
        }

        /// <summary>
        /// new_val is compared with the decimal Value, Minimum and Maximum. Out-of-range values are
        /// ignored: with Maximum 10, a value of 11 leaves the box as is.
        /// </summary>
        public static void SetUpDownValue(NumericUpDown ctrl, int new_val)
        {
            if (UiElementCanBeManipulated(ctrl))
            {

                if (InvokeRequired(ctrl) != true)
                {
                    if (new_val != ctrl.Value && new_val >= ctrl.Minimum && new_val <= ctrl.Maximum)
                    {
                        ctrl.Value = new_val;
                    }
                }
                else
                {
                    ctrl.Invoke(new SetUpDownValueDelegate(SetUpDownValue), new object[] { ctrl, new_val });
                }
            }
        }

        /// <summary>
        /// Extension method that works for any control with a public, writable instance Checked
        /// property, such as CheckBox or RadioButton, found by reflection. Controls without one are
        /// left untouched. The value is written only when it differs from the current one.
        /// </summary>
        public static void SetControlCheckedState(this Control ctrl, bool check)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    System.Reflection.PropertyInfo checkedProperty = ctrl.GetType().GetProperty("Checked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                    if (null != checkedProperty && checkedProperty.CanWrite)
                    {
                        if (((bool)checkedProperty.GetValue(ctrl, null)) != check)
                        {
                            checkedProperty.SetValue(ctrl, check, null);
                        }
                    }
                }
                else
                {
                    ctrl.Invoke(new SetControlCheckedStateDelegate(SetControlCheckedState), new object[] { ctrl, check });
                }
            }
        }

        public static void SetFont(Control ctrl, Font font)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Font = font;
                }
                else
                {
                    ctrl.Invoke(new SetFontDelegate(SetFont), new object[] { ctrl, font });
                }
            }
        }

        /// <summary>
        /// The comparisons are strict, so DateTime.MinValue and DateTime.MaxValue themselves are
        /// excluded, and passing either leaves the picker unchanged.
        /// </summary>
        public static void SetDateTimeValue(DateTimePicker ctrl, DateTime date)
        {
            if (UiElementCanBeManipulated(ctrl) && date > DateTime.MinValue && date < DateTime.MaxValue)
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Value = date;
                }
                else
                {
                    ctrl.Invoke(new SetDateTimeValueDelegate(SetDateTimeValue), new object[] { ctrl, date });
                }
            }
        }

        /// <summary>
        /// Hosts form inside page: borderless, docked to fill and sized to the page's client area.
        /// TopLevel must be false before a Form can be added to another control's Controls. Only
        /// page is checked; form is used as given.
        /// </summary>
        public static void AddFormAsTabPageContent(TabPage page, Form form)
        {
            if (UiElementCanBeManipulated(page))
            {
                if (InvokeRequired(page) != true)
                {
                    form.TopLevel = false;
                    form.Visible = true;
                    form.FormBorderStyle = FormBorderStyle.None;
                    form.Dock = DockStyle.Fill;
                    form.WindowState = FormWindowState.Normal;
                    form.Width = page.ClientSize.Width;
                    form.Height = page.ClientSize.Height;
                    page.Controls.Add(form);
                    form.Invalidate();
                }
                else
                {
                    page.Invoke(new AddFormAsTabPageContentDelegate(AddFormAsTabPageContent), new object[] { page, form });
                }
            }
        }

        /// <summary>
        /// Control.Focus returns whether focus was taken. That result is dropped here.
        /// </summary>
        public static void SetFocus(Control ctrl)
        {
            if (UiElementCanBeManipulated(ctrl))
            {
                if (InvokeRequired(ctrl) != true)
                {
                    ctrl.Focus();
                }
                else
                {
                    ctrl.Invoke(new SetFocusDelegate(SetFocus), new object[] { ctrl });
                }
            }
        }
        #endregion

        #region CHART
        /// <summary>
        /// Clears the points of every series but keeps the series with their names, legends and
        /// settings. It checks only InvokeRequired, not whether the chart can be manipulated.
        /// </summary>
        public static void ClearChart(Chart chart)
        {
            if (InvokeRequired(chart) != true)
            {
                foreach (Series s in chart.Series)
                {
                    s.Points.Clear();
                }
            }
            else
            {
                chart.Invoke(new ClearChartDelegate(ClearChart), new object[] { chart });
            }
        }
        /// <summary>
        /// Looks up the series by name and sets the text shown for it in the legend in place of the
        /// series name.
        /// </summary>
        public static void chartSetLegend(Chart chart, string name, string legend)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {

                    chart.Invoke(new chartSetLegendDelegate(chartSetLegend), new object[] { chart, name, legend });
                }
                else
                {
                    chart.Series[name].LegendText = legend;
                }
            }
        }

        /// <summary>
        /// Adds a series named name, drawn as a FastLine, with its X values typed as type and its
        /// legend text set.
        /// </summary>
        public static void chartAddSerie(Chart chart, string name, string legend, ChartValueType type)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {
                    chart.Invoke(new chartAddSerieDelegate(chartAddSerie), new object[] { chart, name, legend, type });
                }
                else
                {
                    chart.Series.Add(name);
                    chart.Series[name].LegendText = legend;
                    chart.Series[name].XValueType = type;
                    chart.Series[name].ChartType = SeriesChartType.FastLine;
                }
            }
        }

        /// <summary>
        /// point is an index into the named series' Points collection. An index outside it throws
        /// from the indexer.
        /// </summary>
        public static void chartSetColorPoint(Chart chart, string name, int point, Color point_color)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {
                    chart.Invoke(new chartSetColorPointDelegate(chartSetColorPoint), new object[] { chart, name, point, point_color });

                }
                else
                {
                    chart.Series[name].Points[point].Color = point_color;
                }
            }
        }

        /// <summary>
        /// freq becomes the X value and value the Y value of a new point at the end of the named
        /// series.
        /// </summary>
        public static void chartAddPointInSerie(Chart chart, string name, double freq, double value)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {
                    chart.Invoke(new chartAddPointInSerieDelegate(chartAddPointInSerie), new object[] { chart, name, freq, value });
                }
                else
                {
                    chart.Series[name].Points.AddXY(freq, value);
                }
            }
        }

        /// <summary>
        /// DateTime X overload. The Y value is passed as a one-element params array.
        /// </summary>
        public static void chartAddPointInSerie(Chart chart, string name, DateTime date, double value)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {
                    chart.Invoke(new chartAddPointInSerieWDateDelegate(chartAddPointInSerie), new object[] { chart, name, date, value });
                }
                else
                {
                    chart.Series[name].Points.AddXY(date, new object[] { value });
                }
            }
        }

        /// <summary>
        /// true shows the series and false hides it, both through SetSerieVisibility.
        /// </summary>
        public static void SerieEnable(Chart chart, string name, bool state)
        {
            if (state)
                showSerie(chart, name);
            else
                hideSerie(chart, name);
        }

        public static void hideSerie(Chart chart, string name)
        {
            SetSerieVisibility(chart, name, false);
        }

        public static void showSerie(Chart chart, string name)
        {
            SetSerieVisibility(chart, name, true);
        }

        /// <summary>
        /// Series.Enabled controls whether the series is drawn. Its points are kept either way.
        /// </summary>
        private static void SetSerieVisibility(Chart chart, string name, bool is_visible)
        {
            if (UiElementCanBeManipulated(chart))
            {
                if (InvokeRequired(chart) == true)
                {
                    chart.Invoke(new SetSerieVisibilityDelegate(SetSerieVisibility), new object[] { chart, name, is_visible });
                }
                else
                {
                    chart.Series[name].Enabled = is_visible;
                }
            }
        }

        /// <summary>
        /// These delegates mirror the chart methods above, so Invoke can re-enter them.
        /// </summary>
        private delegate void ClearChartDelegate(System.Windows.Forms.DataVisualization.Charting.Chart chart);
        private delegate void chartSetLegendDelegate(Chart chart, string name, string legend);
        private delegate void chartAddSerieDelegate(Chart chart, string name, string legend, ChartValueType type);
        private delegate void chartSetColorPointDelegate(Chart chart, string name, int point, Color point_color);
        private delegate void chartAddPointInSerieDelegate(Chart chart, string name, double freq, double value);
        private delegate void chartAddPointInSerieWDateDelegate(Chart chart, string name, DateTime date, double value);

        #endregion
        private delegate void SetControlEnabledStateDelegate(Control ctrl, bool enabled);


        private delegate void SetControlVisibilityDelegate(Control ctrl, bool is_visible);


        private delegate void SetControlCheckedStateDelegate(Control ctrl, bool check);

        private delegate void SetButtonTagDelegate(Button button, object new_tag);

        private delegate void SetLocationDelegate(Label label, System.Drawing.Point point);

        private delegate void SetTextDelegate(Control item, string new_text);
        private delegate void SetUpDownValueDelegate(NumericUpDown ctrl, int new_val);


        private delegate void AppendTextDelegate(TextBoxBase text_box, string new_line);
        private delegate void AppendTextWColorDelegate(RichTextBox text_box, string new_line, Color color);
        private delegate void SetTextBoxReadOnlyStateDelegate(TextBox text_box, bool is_read_only);
        private delegate void ScrollTextBoxToLastDataDelegate(TextBoxBase text_box);
        private delegate void SetReadonlyStateDelegate(TextBox text_box, bool is_readonly);
        private delegate void AddFormAsTabPageContentDelegate(TabPage page, Form form);

        private delegate void SetDateTimeValueDelegate(DateTimePicker ctrl, DateTime date);

        private delegate void SetProgressBarValueDelegate(ProgressBar progress_bar, int value);
        /// <summary>
        /// Shared by SetControlBackcolor and SetControlForecolor for Control, whose signatures
        /// match.
        /// </summary>
        private delegate void SetControlColorDelegate(Control item, Color color);

        private delegate void SetFocusDelegate(Control ctrl);

        private delegate void SetFontDelegate(Control ctrl, Font font);
        private delegate void SetSerieVisibilityDelegate(Chart chart, string name, bool is_visible);
        private delegate void RemoveControlDelegate(Control ctrl);

    }
}
