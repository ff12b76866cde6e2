// Stand-in for the Facebook SDK's IResult (Facebook.Unity): the result of an SDK call.
namespace Facebook.Unity
{
    public interface IResult
    {
    }
}
