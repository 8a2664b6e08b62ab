// Stand-in for tabtoy's DataReader (table data reader); nothing calls a member of it.
namespace tabtoy
{
    public class DataReader { }
}
