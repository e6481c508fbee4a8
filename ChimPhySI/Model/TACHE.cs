/*
 * Tasks a sketch can be told to run: start, stop, or continue.
 */
namespace ChimPhySI.Model
{
    public enum TACHE
    {
        GO = 0,
        STOP = 1,
        CONTINUE = 2
    }
}
