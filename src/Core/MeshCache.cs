/*
 * Keeps one template mesh per width and height, built once by the supplied creator, and returns
 * copies of it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using President.Models;

namespace Core {
    class MeshCache {
        private static Dictionary< Vector2, Mesh > meshes = new Dictionary< Vector2, Mesh > ();

        public static Mesh Acquire ( int width, int height, System.Func< Mesh > creator ) {
            var key = new Vector2 ( width, height );
            if (! meshes.ContainsKey( key )) { 
                meshes[ key ] = creator();
            }
            // Each caller gets its own copy, so editing or destroying it leaves the cached
            // template unchanged.
            return UnityEngine.Object.Instantiate( meshes[key] );
        }
    }
}
