/*
 * Declares three contracts: an enum of three outcomes for running an action, a read-write property
 * interface for a movable object, and an enum that classifies a value as static, variable,
 * operator or group. The interface holds only state accessors plus one age-update method, so no
 * behaviour or relation between its properties is fixed here. Every implementer decides how the
 * properties affect one another.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TeldeVio.MMML
{
    /// <summary>
    /// These are only named outcomes; how a caller reacts to CONTINUE, STOP or ABORT is not defined
    /// in this file.
    /// </summary>
    public enum ACTIONRUNRESULTS
    {
        CONTINUE,
        STOP,
        ABORT
    }

    /// <summary>
    /// Every property has both a getter and a setter, so any holder of this interface can directly
    /// change position, health, appearance and activity.
    /// </summary>
    public interface IMovableObject
    {
        /// <summary>
        /// The interface gives no units, ranges or meaning for these four slots: two float and two
        /// int.
        /// </summary>
        float flagf1
        {
            get;
            set;
        }
        float flagf2
        {
            get;
            set;
        }

        int flagi1
        {
            get;
            set;
        }
        int flagi2
        {
            get;
            set;
        }

        float ObjectAcceleration
        {
            get;
            set;
        }

        float ObjectHeading
        {
            get;
            set;
        }

        float ObjectVelocity
        {
            get;
            set;
        }

        Vector2 ObjectPosition
        {
            get;
            set;
        }

        int ObjectDamage
        {
            get;
            set;
        }

        int ObjectHitpoints
        {
            get;
            set;
        }

        int ObjectScore
        {
            get;
            set;
        }

        float ObjectTarget
        {
            get;
            set;
        }

        float ObjectAge
        {
            get;
            set;
        }

        float ObjectIterativeAge
        {
            get;
            set;
        }

        float ObjectLifespan
        {
            get;
            set;
        }

        int ObjectSpriteAnimationIndex
        {
            get;
            set;
        }

        Color ObjectSpriteTint
        {
            get;
            set;
        }

        Color ObjectSparkColor
        {
            get;
            set;
        }

        float ObjectSpriteAlpha
        {
            get;
            set;
        }

        float ObjectSpriteRotation
        {
            get;
            set;
        }

        bool ObjectIsActive
        {
            get;
            set;
        }

        float ObjectSpriteScale
        {
            get;
            set;
        }

        /// <summary>
        /// The caller supplies the elapsed seconds; how ObjectAge or ObjectIterativeAge change is
        /// left to each implementer.
        /// </summary>
        void UpdateAge(float elaspedSeconds);
    }

    /// <summary>
    /// These are only labels; this file defines nothing that combines or evaluates them.
    /// </summary>
    public enum VALUE_TYPE
    {
        STATIC,
        VARIABLE,
        OPERATOR,
        GROUP
    }
     
}
