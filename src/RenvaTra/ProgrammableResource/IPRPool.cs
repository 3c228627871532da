/*
 * A pool created under a given transform that can destroy its home, report whether it exists, and
 * be torn down.
 */
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
    public interface IPRPool
    {
        void CreatePool(Transform pPlaceToLive);
        void DestroyHome();

        bool exists { get; } 
        
        void Teardown();
    }
}
