/*
 * List item panel: it exposes its GameObject and component type, is set up with a count, is linked
 * to a mediator, and raises ItemChanged with a TypeOfChange.
 */
using System;

using UnityEngine;

namespace PrisaLin
{
    public delegate void StartNotifying();

    public interface IItemPanel
    {
        event EventHandler<EventArgsGeneric<TypeOfChange>> ItemChanged;

        GameObject gameObject { get; }
        Type GetTypeComponent();
        void InitItem(int count);

        void SetDependency(IListItemMediator mediator);
    }

}
