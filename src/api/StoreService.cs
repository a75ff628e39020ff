/*
 * Takes the scheduler in its constructor but stores nothing and declares no other members.
 */
using UnityEngine;

namespace api
{
    public class StoreService
    {
        public StoreService(MonoBehaviour scheduler)
        {
        }
    }
}
