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

        public TValue Create()
        {
            return Creator();
        }
    }

    /// <summary>Subclassed as a nested Factory; what Create does is set by BindFactory.</summary>
    public class PlaceholderFactory<TParam1, TValue>
    {
        internal Func<TParam1, TValue> Creator;

        public TValue Create(TParam1 param)
        {
            return Creator(param);
        }
    }
}
