/*
 * Holds an expanded/collapsed flag. Each ClickByItem flips it and raises ExpandChanged with the
 * new value.
 */
using System;


namespace PrisaLin
{
    public class ExpandableItem : IExpandableItem
    {
        private bool _isExpand;

        public event EventHandler<EventArgsGeneric<bool>> ExpandChanged;

        public bool IsExpand
        {
            get
            {
                return _isExpand;
            }
        }

        public void ClickByItem()
        {
            _isExpand = !_isExpand;

            OnExpandChanged();
        }

        protected virtual void OnExpandChanged()
        {
            // Copying the handler to a local keeps the null check and the call consistent if a
            // subscriber detaches in between.
            EventHandler<EventArgsGeneric<bool>> handler = ExpandChanged;
            if (handler != null)
            {
                handler(this, new EventArgsGeneric<bool>(IsExpand));
            }
        }
    }
}
