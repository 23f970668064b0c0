/*
 * List item whose click entry is ClickByItem and whose expansion state is published through
 * ExpandChanged as a bool.
 */
using System;


namespace PrisaLin
{
    public interface IExpandableItem
    {
        event EventHandler<EventArgsGeneric<bool>> ExpandChanged;
        bool IsExpand { get; }
        void ClickByItem();
    }
}
