/*
 * Names three calendar entry kinds with explicit values 1, 2 and 3.
 */
namespace fentera.comum
{
    public enum CalendarEventTipo
    {
        aula = 1,
        evento = 2,
        encontro = 3
    }
}
