// Stand-in for the unified-container library: a serializable field that holds a component by
// one of the interfaces it implements. Result is the component it holds.
using System;
using UnityEngine;

[Serializable]
public class IUnifiedContainer<TResult> where TResult : class
{
    [SerializeField]
    private UnityEngine.Object ObjectField;

    public TResult Result
    {
        get => ObjectField as TResult;
        set => ObjectField = value as UnityEngine.Object;
    }
}
