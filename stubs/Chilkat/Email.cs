// Stand-in for Chilkat's e-mail type (Chilkat.Email): only named as a type, nothing is called on it.
namespace Chilkat
{
    public class Email
    {
    }
}
