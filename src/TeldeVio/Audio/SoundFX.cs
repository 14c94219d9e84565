using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace TeldeVio.Audio
{
    /// <summary>
    /// A fixed ring of instances created from one SoundEffect. Up to MaxEffects copies play
    /// together. When the ring wraps, the slot being reused is cut off.
    /// </summary>
    class SoundFX
    {
        SoundEffect mainEffect;
        SoundEffectInstance[] effects;
        int currentEffectIndex;
        int numEffects;


        /// <summary>
        /// MaxEffects must be at least 1. Zero makes PlaySound index past the end of the array.
        /// </summary>
        public SoundFX(SoundEffect srcEffect, int MaxEffects)
        {
            mainEffect = srcEffect;
            effects = new SoundEffectInstance[MaxEffects];
            for (int i = 0; i < MaxEffects; i++)
            {
                effects[i] = mainEffect.CreateInstance();
            }
            currentEffectIndex = 0;
            numEffects = MaxEffects;
        }

        /// <summary>
        /// Plays the loaded sound effect. Plays simultaneously with other effects of the same sound.
        /// </summary>
        /// <param name="pitch">Pitch of the sound output. Higher frequency above 0 and around 0.5 seems to sound the best.</param>
        public void PlaySound(float pitch)
        {
            // Stops the copy still playing in this slot immediately, so the slot can start again.
            if (effects[currentEffectIndex].State != SoundState.Stopped)
            {
                effects[currentEffectIndex].Stop(true);
            }
            // XNA pitch runs from -1 to 1 octave, with 0 as normal.
            effects[currentEffectIndex].Pitch = pitch;
            effects[currentEffectIndex].Play();
            IncrementEffectCount();
        }

        private void IncrementEffectCount()
        {
            // With 4 slots the index goes 0, 1, 2, 3, 0.
            currentEffectIndex++;
            if (currentEffectIndex == numEffects)
            {
                currentEffectIndex = 0;
            }
        }


        /// <summary>
        /// Plays the loaded sound effect. Plays simultaneously with other effects of the same sound with a random pitch
        /// </summary>
        public void PlaySoundRandomPitch()
        {
            PlaySound(Util.RandomBetween(-1.0f, 1.0f));
        }

        /// <summary>
        /// Plays the loaded sound effect. Plays simultaneously with other effects of the same sound with a pitch of 0.
        /// </summary>
        public void PlaySound()
        {
            PlaySound(0.0f);
        }
    }
}
