// Stand-in for the maker's platform library (wisecons.plataforma.comum), which is not available.
// It holds only what the first commit's rich models use: the mapping attributes with the
// constructor forms they are written with, the SearchForIt enum and the two generic model bases.
// Nothing calls a member of the bases, so they are empty; the services run their own SQL.
using System;

namespace wisecons.plataforma.comum.refleaction
{
    public enum SearchForIt { DEFAULT, NONE, DATE, INT, DIFFERENT }

    [AttributeUsage(AttributeTargets.Class)]
    public class _Table : Attribute
    {
        public _Table(string schema, string tabela) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class _ForeignTable : Attribute
    {
        public _ForeignTable(string tabela, string campo, string tabelaOrigem, string campoOrigem, string join = "") { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class _Procedure : Attribute
    {
        public _Procedure(string schema, string procedure) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class _Field : Attribute
    {
        public _Field(string tabela = "") { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class _PrimaryKey : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class _SearchForIt : Attribute
    {
        public _SearchForIt(SearchForIt tipo = SearchForIt.DEFAULT, string campo = "") { }
    }
}

namespace wisecons.plataforma.comum.models
{
    public abstract class ModelBase<T>
    {
    }

    public abstract class ModelBaseProcedure<T>
    {
    }
}
