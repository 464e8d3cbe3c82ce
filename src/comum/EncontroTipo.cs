/*
 * Names two meeting kinds whose explicit values, 2 and 8, are not consecutive.
 */
namespace fentera.comum
{
    public enum EncontroTipo
    {
        scheduled = 2,
        recurring = 8
    }
}
