using System;
using ralvelin.plataforma.comum.servico_nativo;
using ralvelin.plataforma.comum.models.servicos;
using ralvelin.plataforma.comum.refleaction;
using ralvelin.plataforma.comum.paramWC;

namespace fentera.comum
{
    /// <summary>
    /// Signals an invalid session; carries no message.
    /// </summary>
    public class SessaoInvalidaException : Exception
    {
        public SessaoInvalidaException()
        {
        }
    }
}
