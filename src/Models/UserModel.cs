/*
 * Holds a user's id, display name and token.
 */
namespace ZendaDex.Core.Models
{
    public class UserModel
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Token { get; set; }
    }
}
