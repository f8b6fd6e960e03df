// Stand-in for NVelocity's NVelocity.Context.IContext: the names a template reads.
namespace NVelocity.Context
{
    public interface IContext
    {
        object Put(string key, object value);
        object Get(string key);
        object Remove(object key);
    }
}
