/*
 * Slows a LevelUpController by 36 each time the chosen collider enters this trigger, and freezes
 * its wheel once Speed is under 73.
 */
using UnityEngine;

namespace DalreTro.UI
{
    public class CollisionDetection : MonoBehaviour
    {
        private Collider2D col;
        public LevelUpController controller;

        public Collider2D[] colliders;

        void OnTriggerEnter2D(Collider2D col)
        {
            // The field set by SetCollider is compared with the entering collider, since the
            // parameter shares its name; the threshold check below runs on every entry, whether it
            // matches or not.
            if (this.col != null && this.col == col)
            {
                controller.Speed = controller.Speed - 36;
            }
            if (controller.Speed < 73)
                controller.FreezWheel();
        }

        public void SetCollider(int index)
        {
            col = colliders[index];
        }
        public Collider2D coll
        {
            get
            {
                return col;
            }
        }
    }
}
