namespace Solo.Connect;

public interface IMessage
{
}
