/*
 * Packs textures into 2048x2048 runtime atlases grouped by scene name and returns sprites cut from
 * them. The public Add overloads hash the texture's raw data or the encoded bytes with MD5 and
 * call the private Add. The private Add reuses a sprite with that hash in the scene's atlases, or
 * else packs the pixels into the first atlas with room, creating a new atlas when none fits. Each
 * sprite keeps a reference count (viewnum) that Add and GetByUrl raise and Remove lowers. At zero,
 * Remove returns the sprite's rectangle to the packer and frees emptied atlases. All bookkeeping
 * sits in static collections shared by every caller.
 */
using System.Net.Sockets;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using ScScripts.Common;
namespace RuntimeAtlas
{
	public class AtlasManager
	{
		public AtlasManager ()
		{
		}
		/// <summary>
		/// Every sprite pivots on the centre of its rectangle.
		/// </summary>
		static Vector2 pivot = new Vector2(0.5f,0.5f);
		/// <summary>
		/// One packed region of an atlas and its Sprite; urls remembers the keys added to the
		/// atlas's urlSort so Remove can delete them.
		/// </summary>
		public class SpriteMeta
		{
			public Rect rect;
			public AtlasMeta atlas;
			public string scene;
			public Sprite sprite;
			public int viewnum;
			public string md5str;
			public ListView<string> urls = new ListView<string>();
			/// <summary>
			/// The url argument is not used here; Add records URLs after construction.
			/// </summary>
			public SpriteMeta(AtlasMeta atlas,Rect rect,string scene,string url = null)
			{
				this.atlas = atlas;
				this.rect = rect;
				this.scene = scene;
				this.sprite = Sprite.Create (atlas.atlas, rect, AtlasManager.pivot);
				
			}
			/// <summary>
			/// Destroys only the Sprite object; the shared atlas texture is released by
			/// AtlasMeta.Dispose.
			/// </summary>
			public void Dispose()
			{
				atlas = null;
				scene = null;
				Object.Destroy(sprite);
				sprite = null;
			}
		}
		/// <summary>
		/// One atlas texture plus a packer of the same 2048x2048 size that tracks its free space.
		/// </summary>
		public class AtlasMeta
		{
			public string scene; 
			public Texture2D atlas;
			public AtlasPacker packer;
			public ListView<SpriteMeta> sprites = new ListView<SpriteMeta>();
			public DictionaryView<string,SpriteMeta> urlSort = new DictionaryView<string, SpriteMeta>();
			public AtlasMeta(){
				this.packer = new AtlasPacker(2048, 2048, false);
				this.atlas = new Texture2D(2048,2048,TextureFormat.ARGB32,false);
				atlas.filterMode = FilterMode.Bilinear;
				atlas.anisoLevel = 5;
			}
			public void Dispose()
			{
				packer = null;
				Object.Destroy(atlas);
				atlas = null;
				sprites = null;
				urlSort = null;
			}
		}
		
		/// <summary>
		/// Scene name to that scene's atlases; atlases are never shared between scenes.
		/// </summary>
		static DictionaryView<string,ListView<AtlasMeta>> sceneAtlasSort = new DictionaryView<string, ListView<AtlasMeta>>(); 
		static ListView<SpriteMeta> allsprites = new ListView<SpriteMeta>();
		/// <summary>
		/// Lets Remove find the bookkeeping for a Sprite handed back by Add.
		/// </summary>
		static  DictionaryView<Sprite,SpriteMeta> spriteToMeta = new  DictionaryView<Sprite, SpriteMeta>();
		static  ListView<SpriteMeta> waitToFree = new  ListView<SpriteMeta>();

		static Sprite Add( Texture2D tex ,string md5 ,string sceneName,string url ,bool forceSquare=false)
		{
			
			// A scene's first Add creates its list with one empty atlas, so the loops below always
			// have at least one atlas.
			if (!sceneAtlasSort.ContainsKey (sceneName))
			{
				AtlasMeta newAtlas = new AtlasMeta ();
				ListView<AtlasMeta> sceneAtlases = new ListView<AtlasMeta> ();
				sceneAtlases.Add (newAtlas);
				sceneAtlasSort.Add (sceneName, sceneAtlases);
			}
			
			ListView<AtlasMeta> atlases = sceneAtlasSort [sceneName];
			
			AtlasMeta targetAtlas = null;
			
			Rect rect = new Rect ();
			
			SpriteMeta meta = null;
			
			// Deduplication by hash only looks inside this scene's atlases; the same image in
			// another scene gets its own copy.
			for (int i=0; i<atlases.Count; i++)
			{
				ListView<SpriteMeta> sprites = atlases [i].sprites;
				for (int ii=0; ii<sprites.Count; ii++)
				{
					if (sprites[ii].md5str == md5)
					{
						meta = sprites[ii];
						Debug.LogError ("find old");
						break;
					}
				}
			}
			
			if (meta==null)
			{
				for (int i=0; i<atlases.Count; i++)
				{
					// A width or height of zero from Insert is treated as no room in that atlas.
					rect = atlases [i].packer.Insert (tex.width, tex.height, AtlasPacker.FreeRectChoiceHeuristic.RectBestAreaFit);
					if (rect.width != 0 && rect.height != 0)
					{
						targetAtlas = atlases [i];
						break;
					}
				}
				
				if (targetAtlas == null)
				{
					targetAtlas = new AtlasMeta ();
					atlases.Add (targetAtlas);
					rect =targetAtlas.packer.Insert (tex.width, tex.height, AtlasPacker.FreeRectChoiceHeuristic.RectBestAreaFit);
				}
				
				// Copies the texture's pixel block into the packed region; Apply then uploads the
				// changed atlas so the sprite shows the new pixels.
				targetAtlas.atlas.SetPixels ((int)rect.x, (int)rect.y, (int)rect.width, (int)rect.height, tex.GetPixels ());
				targetAtlas.atlas.Apply ();

				meta = new SpriteMeta (targetAtlas, rect, sceneName, url);
				meta.md5str = md5;
				targetAtlas.sprites.Add (meta);
				allsprites.Add (meta);
				spriteToMeta.Add (meta.sprite, meta);
			}
			// A URL is mapped once per atlas; repeating it does not add a second entry.
			if (url != null && !meta.atlas.urlSort.ContainsKey(url))
			{
				meta.atlas.urlSort.Add(url,meta);
				meta.urls.Add(url);
			}
			// Reuse also counts. For example, adding the same bytes twice gives viewnum 2, so the
			// sprite survives the first Remove and is freed on the second.
			meta.viewnum++;
			return meta.sprite;
		}
		public static ListView<AtlasMeta> Get(string sceneName)
		{
			if (!sceneAtlasSort.ContainsKey (sceneName))
			{
				return null;
			}
			return sceneAtlasSort [sceneName];
		}

		public static Sprite Add(Texture2D tex	,string sceneName,string url = null,bool forceSquare=false)
		{
			// Hashing the raw texture data means identical pixels in the same format share one
			// sprite.
			string md5str = md5Data (tex.GetRawTextureData());
			return Add (tex,md5str, sceneName, url, false);
		}
		
		public static Sprite Add(byte[] data	,string sceneName,string url = null,bool forceSquare=false)
		{
			string md5str = md5Data (data);
			// The 0x0 texture is resized by LoadImage to the decoded image. Here the hash covers
			// the encoded file bytes, not the pixels.
			Texture2D tex = new Texture2D (0, 0, TextureFormat.ARGB32, false,true);
			tex.LoadImage (data);
			Sprite sprite = Add (tex,md5str, sceneName, url, false);
			// The pixels are copied into the atlas, so the decoded texture goes.
			Object.Destroy (tex);
			return sprite;
		}


		/// <summary>
		/// A URL hit counts as a reference just as Add does, so each successful call needs a
		/// matching Remove.
		/// </summary>
		public static Sprite GetByUrl(string sceneName,string url)
		{
			if (!sceneAtlasSort.ContainsKey (sceneName))
			{
				return null;
			}
			
			ListView<AtlasMeta> atlases = sceneAtlasSort [sceneName];
			
			for (int i=0; i<atlases.Count; i++)
			{
				if (atlases[i].urlSort.ContainsKey(url))
				{
					SpriteMeta meta = atlases[i].urlSort[url];
					meta.viewnum++;
					return meta.sprite;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Returns the digest as 32 lowercase hex characters, two per byte.
		/// </summary>
		static string md5Data(byte[]  Bytes)
		{
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider ();


			byte[] encryptResult = md5.ComputeHash (Bytes);

			StringBuilder sb =  new StringBuilder();
			for (int i=0; i<encryptResult.Length; i++)
			{
				sb.Append(encryptResult[i].ToString("x2"));
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Sprites not produced by Add are ignored.
		/// </summary>
		public static void Remove(Sprite sprite)
		{
			if (spriteToMeta.ContainsKey (sprite))
			{
				SpriteMeta meta = spriteToMeta [sprite];
				meta.viewnum--;
				if (meta.viewnum == 0)
				{
					// The rectangle goes straight back onto the packer's free list so later
					// inserts can reuse the space.
					meta.atlas.packer.freeRectangles.Add(meta.rect);
					meta.atlas.sprites.Remove(meta);
					for (int i=0; i<meta.urls.Count; i++)
						meta.atlas.urlSort.Remove(meta.urls[i]);
					allsprites.Remove(meta);
					spriteToMeta.Remove(sprite);
					
					// When an atlas empties, it leaves the scene's list, and the scene key is
					// dropped once no atlases remain, so the next Add starts afresh.
					if (meta.atlas.sprites.Count == 0)
					{
						sceneAtlasSort[meta.scene].Remove(meta.atlas);
						if (sceneAtlasSort[meta.scene].Count==0)
							sceneAtlasSort.Remove(meta.scene);
						
						meta.atlas.Dispose();
						
					}
					meta.Dispose();
				}
			}
		}
	}
}
