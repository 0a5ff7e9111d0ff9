/*
 * Recycles instances of a reference type through a stack. New hands back the most recently stored
 * object after running the reset action on it. If the stack is empty, it constructs a fresh object
 * and runs the one-time init action on it instead. Store pushes an object back without resetting
 * it. The buffer size only sets the stack's initial capacity, and nothing is created up front.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.zalrenix.dalretro.util
{
    public class ObjectPool<T> where T : class, new()
    {
        private Stack<T> m_objectStack;
        private Action<T> m_resetAction;
        private Action<T> m_onetimeInitAction;

        public ObjectPool(int initialBufferSize, Action<T> ResetAction = null, Action<T> OnetimeInitAction = null)
        {
            m_objectStack = new Stack<T>(initialBufferSize);
            m_resetAction = ResetAction;
            m_onetimeInitAction = OnetimeInitAction;
        }

        public T New()
        {
            if (m_objectStack.Count > 0)
            {
                T obj = m_objectStack.Pop();
                if (m_resetAction != null) m_resetAction(obj);
                return obj;
            }

            T newObj = new T();
            if (m_onetimeInitAction != null) m_onetimeInitAction(newObj);

            return newObj;
        }

        public void Store(T obj)
        {
            m_objectStack.Push(obj);
        }
    }
}
