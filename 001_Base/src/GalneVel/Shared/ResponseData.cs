/*
 * Plain data holder for a server reply: status, error details, session token and user id.
 */
namespace GalneVel.Shared
{
    public class ResponseData
    {
        public ResponseStatus Status { get; set; }

        public ErrorCode ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public string Token { get; set; }

        public int UserId { get; set; }
    }
}
