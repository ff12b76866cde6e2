/// <summary>
/// Common result fields that responses inherit: a code object, a message and stack text.
/// </summary>
public class ResponseBase
{
    public ResponseCode ResponseCode;

    public string ResponseMessage;

    public string ResponseStack;
}

public class ResponseCode
{
    public string Code;
}
