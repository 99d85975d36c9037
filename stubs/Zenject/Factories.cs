// Stand-in for Zenject's factories (written from the game's calls).
using System;

namespace Zenject
{
    public interface IFactory<TParam1, TValue>
    {
        TValue Create(TParam1 param);
    }

    /// <summary>Subclassed as a nested Factory; what Create does is set by BindFactory.</summary>
    public class PlaceholderFactory<TValue>
    {
        internal Func<TValue> Creator;

        public virtual TValue Create()
        {
            if (Creator == null)
            {
                throw new InvalidOperationException("Zenject: " + GetType().FullName + " was not made by BindFactory");
            }
            return Creator();
        }
    }

    /// <summary>Subclassed as a nested Factory; what Create does is set by BindFactory.</summary>
    public class PlaceholderFactory<TParam1, TValue>
    {
        internal Func<TParam1, TValue> Creator;

        public virtual TValue Create(TParam1 param)
        {
            if (Creator == null)
            {
                throw new InvalidOperationException("Zenject: " + GetType().FullName + " was not made by BindFactory");
            }
            return Creator(param);
        }
    }
}
