/*
 * Caches goods sprites by name, loading each one from the "Environment/Goods/" resource folder on
 * first request and returning the stored sprite on later calls.
 */
using System.Collections.Generic;
using Game.Util;
using UnityEngine;

namespace Exp.Render
{
    public class GoodsStore
    {
        // --------------------------------------------------
        // 货物图片
        // --------------------------------------------------
        private IDictionary<string, Sprite> images = new Dictionary<string, Sprite>();
        public Sprite GetImage(string name)
        {
            // Whatever the loader returns is stored, even null, so a name is only ever loaded
            // once.
            if (images.ContainsKey(name))
            {
                return images[name];
            }

            string path = "Environment/Goods/" + name;
            Sprite img = ResourceLoader.Load<Sprite>(path);
            images[name] = img;
            return img;
        }
    }
}
