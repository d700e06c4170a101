/*
 * Items supply their own key, which LockableKeyedCollection and KeyedBucket index by.
 */
namespace RensaRio.Collections
{
    public interface IKeyedCollectionItem<T>
    {
        T GetKeyedCollectionKey();
    }
}
