namespace TORVEVIK.UnityToolkit.Pooling
{
    /// <summary>
    /// Implemented by components of pooled objects, told when the pool takes the object back and
    /// when it hands it out again.
    /// </summary>
    public interface PooledObjectListener
    {
        void OnRelease();

        void OnReset();
    }
}
