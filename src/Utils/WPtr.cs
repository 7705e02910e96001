/*
 * Typed wrapper over WeakReference: Obj returns the target cast to T, and Cast re-wraps that same
 * target as a derived type.
 */
using System;

namespace Utils
{
    /// <summary>
    /// 弱引用模板
    /// </summary>
    public class WPtr<T> : WeakReference
    {
        public WPtr(T obj)
            : base(obj)
        {

        }
        public T Obj
        {
            get { return (T)this.Target; }
        }

        public WPtr<NT> Cast<NT>() where NT: T
        {
            return new WPtr<NT>((NT)(object)this.Obj) ;
        }
    }
}
