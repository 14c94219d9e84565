/*
 * Plays a named sound effect each time the action runs.
 */
using Microsoft.Xna.Framework;
using TeldeVio.Engine;


namespace TeldeVio.MMML.ActionNodes
{
    class PlaySoundAction : ActionNode
    {
        public string sound;
        private TeldeVio.Audio.SoundFX _fxSound;
        private TeldeVio.Audio.SoundFX fxSound
        {
            get
            {
                // Looked up by name on first use and then kept, so the sounds must be loaded in
                // ResourceLoader.current before this action first runs.
                if (_fxSound == null)
                    _fxSound = ResourceLoader.current.sounds.Sounds[sound];

                return _fxSound;
            }
        }
        public override ACTIONRUNRESULTS Run(IMovableObject target, GameTime gameTime)
        {
            fxSound.PlaySound();
            return ACTIONRUNRESULTS.CONTINUE;
        }
    }
}
