/*
 * Carries one token string as the result of authentication.
 */
namespace ZendaDex.Core.Models
{
    public class AuthenticationResultModel
    {
        public AuthenticationResultModel()
        {
        }

        public string Token { get; set; }
    }
}
