/*
 * Creates view items of a template's type, which must be a MonoBehaviour and an IItemPanel, under
 * a parent; Clear empties them.
 */
using UnityEngine;

namespace PrisaLin
{
    public interface IListViewItemsHolder
    {
        T CreateViewItem<T>(T itemTemplate, Transform parent) where T : MonoBehaviour, IItemPanel;

        void Clear();
    }

}
