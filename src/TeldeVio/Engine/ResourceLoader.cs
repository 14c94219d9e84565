/*
 * Loads the sound, texture, strip and template tables from fixed XML paths and holds them.
 * FireBulletAction reads strips and templates through the static current instance.
 */
using Microsoft.Xna.Framework.Content;
using TeldeVio.AnimatedSprite;
using TeldeVio.Texture;
using TeldeVio.Object;
using TeldeVio.Audio;

namespace TeldeVio.Engine
{
    class ResourceLoader
    {
        /// <summary>
        /// Nothing here assigns current; it must be set before any action resolves names through
        /// it.
        /// </summary>
        public static ResourceLoader current;

        public SoundFXManager sounds;
        public TextureManager textures;
        public SpriteStripManager strips;
        public TemplateManager templates;

        public void InitializeResources(ContentManager content)
        {
            this.sounds = SoundFXManager.ParseXML("Content/sounds.xml", content);
            this.textures = TextureManager.ParseXML("Content/textures.xml", content);
            this.strips = SpriteStripManager.ParseXML("Content/spritestrips.xml");
            this.templates = TemplateManager.ParseXML("Content/templates.xml");
        }
    }
}
