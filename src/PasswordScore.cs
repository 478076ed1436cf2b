/*
 * Password strength scale with explicit values from Blank (0) to Strongest (6).
 */
namespace ZendaDex.Core
{
    public enum PasswordScore
    {
        Blank = 0,
        VeryWeak = 1,
        Weak = 2,
        Medium = 3,
        Strong = 4,
        VeryStrong = 5,
        Strongest = 6
    }
}
