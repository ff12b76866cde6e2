// Stand-in for the Facebook SDK's ILoginResult (Facebook.Unity): the result of a log-in.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
    }
}
