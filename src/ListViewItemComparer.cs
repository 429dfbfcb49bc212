/*
 * Orders ListView items by the text of one subitem column, ascending or descending, for use as a
 * ListView sort comparer.
 */
using System.Collections;
using System.Windows.Forms;

namespace APMRMgrx64
{
  internal class ListViewItemComparer : IComparer
  {
    private int col;
    private bool m_bOrderMode;

    public ListViewItemComparer(int column, bool bOrderMode)
    {
      col = column;
      m_bOrderMode = bOrderMode;
    }

    public ListViewItemComparer(bool bOrderMode)
    {
      col = 0;
      m_bOrderMode = bOrderMode;
    }

    public virtual int Compare(object x, object y)
    {
      int result;
      // True sorts ascending; false swaps the operands so the order reverses, e.g. "b" before "a".
      if (m_bOrderMode)
        result = string.Compare((x as ListViewItem).SubItems[col].Text, (y as ListViewItem).SubItems[col].Text);
      else
        result = string.Compare((y as ListViewItem).SubItems[col].Text, (x as ListViewItem).SubItems[col].Text);
      return result;
    }
  }
}
