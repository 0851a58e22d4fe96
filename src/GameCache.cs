/*
 * Keeps downloaded machine bundles and textures as files so later runs can read them from disk.
 * Bundle paths come from GameInfo.cacheUrl, and texture file names come from the escaped URL, so
 * the save, check and load methods all agree on one path.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Files kept between runs under Application.persistentDataPath: machine bundles at
/// GameInfo.cacheUrl, and textures by name or URL in "textures".
/// </summary>
public static class GameCache
{
	public static bool isGameCached(GameInfo info)
	{
		return File.Exists(info.cacheUrl);
	}

	public static void SaveGame(GameInfo info, byte[] bytes)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(info.cacheUrl));
		File.WriteAllBytes(info.cacheUrl, bytes);
	}

	public static bool isCached(string url)
	{
		return File.Exists(TexturePath(url));
	}

	public static Texture2D LoadTexture(string url)
	{
		// The 2x2 size is only a starting size, because LoadImage resizes the texture to the
		// decoded image.
		Texture2D tex = new Texture2D(2, 2);
		tex.LoadImage(File.ReadAllBytes(TexturePath(url)));
		return tex;
	}

	public static void SaveTexture(Texture2D tex, string url)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(TexturePath(url)));
		File.WriteAllBytes(TexturePath(url), tex.EncodeToPNG());
	}

	static string TexturePath(string url)
	{
		// EscapeDataString turns slashes and colons into %-escapes, so each URL becomes one flat
		// file name in "textures".
		return Path.Combine(Application.persistentDataPath, "textures", Uri.EscapeDataString(url));
	}
}
