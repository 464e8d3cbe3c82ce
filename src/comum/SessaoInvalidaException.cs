/*
 * A bare exception type with no message, data or constructor arguments of its own.
 */
using System;
using wisecons.plataforma.comum.refleaction;

namespace fentera.comum
{
    public class SessaoInvalidaException : Exception
    {
        public SessaoInvalidaException()
        {
        }
    }
}
