/*
 * Generic result envelope pairing an error string with a typed payload.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class _WSRET<T>
    {
        public String erro;
        public T objeto;
    }
}
