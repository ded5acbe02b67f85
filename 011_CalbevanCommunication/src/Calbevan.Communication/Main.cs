/*
 * Declares an empty public class named Main in this namespace.
 */
namespace Calbevan.Communication
{
    public class Main
    {

    }
}
