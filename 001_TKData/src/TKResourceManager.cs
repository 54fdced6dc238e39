/*
 * Keeps downloadable resources current in the persistent data folder and loads local prefabs.
 * DownloadResource first removes from GameDataCenter.DownloadRes each entry already on disk with a
 * matching MD5. LoadRes then fetches the rest one at a time; each run verifies, saves and, for
 * zips, extracts its file before starting the next coroutine on GameAppManagerHelper. .scene files
 * are recorded in CachedScene on mobile. The chain ends with OnDownloadFinishedCallback after the
 * last entry, or OnDownloadErrorCallback on the first failed checksum or save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

using ICSharpCode.SharpZipLib.Zip;

using TKData;

public enum E_ResourceType
{
	Tank,
	Particle,
	SFX
}

public class TKResourceManager : Singleton<TKResourceManager>
{
	private WWW m_www;

	private WWWResData m_curDownload;

	private int m_downloadResIdx;

	public Action OnDownloadFinishedCallback;

	public Action OnDownloadErrorCallback;

	public bool AllResDone { get; set; }

	public static string DataPath
	{
		get
		{
			// Always ends with a separator so file names can be appended directly.
			return Application.persistentDataPath + Path.DirectorySeparatorChar;
		}
	}

	public static GameObject GetResource( E_ResourceType resourceType, string name )
	{
		// Runs on every call, before the requested resource is loaded.
		Resources.UnloadUnusedAssets();
		
		switch( resourceType )
		{
		case E_ResourceType.Tank:
			// Tank requests return null here.
			return null;

		case E_ResourceType.Particle:
			return GetParticle( name );

		case E_ResourceType.SFX:
			return GetSFX( name );
		
		default:
			LogManager.LogWarning( "Missing resource type : " + resourceType );
			break;
		}

		return null;
	}

	private static GameObject GetParticle( string name )
	{
		// Loads from a Resources path such as "Particle/Smoke" and instantiates a new copy on each
		// call.
		return GameObject.Instantiate( Resources.Load( "Particle/" + name ) ) as GameObject;
	}

	private static GameObject GetSFX( string name )
	{
		return GameObject.Instantiate( Resources.Load( "SFX/" + name ) ) as GameObject;
	}

	private void CheckResAvailable()
	{
		List<WWWResData> resList = Singleton<GameDataCenter>.Instance.DownloadRes;
		List<WWWResData> available = new List<WWWResData>();
		// Cleared first so CachedScene is rebuilt from the files on disk now.
		Singleton<GameDataCenter>.Instance.CachedScene.Clear();
		for( int i = 0; i < resList.Count; i++ )
		{
			WWWResData data = resList[i];
			// Substring keeps the leading slash, so url "a/b/pack.zip" gives "/pack.zip". A url
			// with no '/' makes Substring(-1) throw.
			string path = DataPath + data.url.Substring( data.url.LastIndexOf( '/' ) );
			if( File.Exists( path ) )
			{
				// A scene name is recorded for every file present, before its checksum is checked.
				IsSceneResource( path );
				using( FileStream fs = File.OpenRead( path ) )
				{
					byte[] bytes = new byte[fs.Length];
					fs.Read( bytes, 0, ( int )fs.Length );
					
					// Only files with a matching MD5 count as done; the others stay in the list
					// and are downloaded again.
					if( Checksum( bytes, data.checksum ) )
					{
						available.Add( data );
					}
					fs.Close();
				}
			}
		}

		for( int i = 0; i < available.Count; i++ )
		{
			// Removing after the loop keeps resList indices stable while it is walked.
			resList.Remove( available[i] );
		}
	}

	private void IsSceneResource( string path )
	{
		if( Application.isMobilePlatform && Path.GetExtension( path ).Equals( ".scene" ) )
		{
			string name = Path.GetFileNameWithoutExtension( path );
			Singleton<GameDataCenter>.Instance.CachedScene.Add( name );
		}
	}

	public float DownloadProcess
	{ 
		// Reports 1 before any request exists; otherwise it reports the current or last request's
		// progress.
		get{ return m_www == null ? 1f : m_www.progress; }
	}
	
	public void DownloadResource()
	{
		AllResDone = false;

		CheckResAvailable();

		if( !Directory.Exists( DataPath ) )
		{
			Directory.CreateDirectory( DataPath );
		}
		
		m_downloadResIdx = 0;
		// The chain starts at the first entry left after CheckResAvailable.
		MonoSingleton<GameAppManagerHelper>.Instance.StartCoroutine( LoadRes() );
	}
	
	public IEnumerator<WWW> LoadRes()
	{
		List<WWWResData> resList = Singleton<GameDataCenter>.Instance.DownloadRes;
		if( m_downloadResIdx < resList.Count )
		{
			m_curDownload = resList[m_downloadResIdx];
			// Passes a 1-based position, so the third of five files sends 3 and 5.
			Singleton<GameUIControlManager>.Instance.ProcessMsg( ( int )GameUIControlManager.GameUIMsg.UpdateText, 1, m_downloadResIdx + 1, resList.Count );
		}
		else
		{
			AllResDone = true;
			if( OnDownloadFinishedCallback != null )
			{
				OnDownloadFinishedCallback.Invoke();
			}
			yield break;
		}

		// Disposes the previous request so only one WWW is kept.
		if( m_www != null ) m_www.Dispose();
		m_www = new WWW( m_curDownload.url );
		LogManager.Log( "download res: " + m_curDownload.url );
		// Resumes once the request finishes, whether it succeeded or not.
		yield return m_www;

		string filename = m_curDownload.url.Substring( m_curDownload.url.LastIndexOf( '/' ) );
		// SaveRes runs only after the checksum passes, so a corrupt download never overwrites the
		// local file.
		if( Checksum( m_www.bytes, m_curDownload.checksum ) && SaveRes( filename, m_www.bytes ) )
		{
			IsSceneResource( filename );

			if( Path.GetExtension( m_curDownload.url ).Equals( ".zip" ) )
			{
				UnzipFile( DataPath + filename );
			}

			m_downloadResIdx++;
			// Each step starts a new coroutine for the next index rather than looping in this one.
			MonoSingleton<GameAppManagerHelper>.Instance.StartCoroutine( LoadRes() );
		}
		else
		{
			// A checksum or save failure empties the whole list and stops the chain; finished
			// callbacks are not fired.
			resList.Clear();
			LogManager.LogError( "download checksum error" );
			if( OnDownloadErrorCallback != null )
			{
				OnDownloadErrorCallback.Invoke();
			}
		}
	}
	
	/// <summary>
	/// File.Create overwrites an existing file. Any exception is logged and returned as false,
	/// which LoadRes handles like a checksum mismatch.
	/// </summary>
	private bool SaveRes( string name, byte[] content )
	{
		try
		{
			string path = DataPath + name;
			LogManager.Log( "Save file: " + path );
			using( FileStream fs = File.Create( path ) )
			{
				fs.Write( content, 0, content.Length );
				fs.Close();
			}
			return true;
		}
		catch( Exception ex )
		{
			LogManager.LogError( ex.Message );
		}
		return false;
	}

	public string GetStatic()
	{
		LogManager.Log( "GetStatic at " + DataPath );
		// With language "en" the file read is static_en.json; a missing file logs an error and
		// returns null.
		string path = DataPath + "static_" + Singleton<TKLocalization>.Instance.Language + ".json";
		if( File.Exists( path ) )
		{
			string content;
			using( StreamReader sr = File.OpenText( path ) )
			{
				content = sr.ReadToEnd();
				sr.Close();
			}
			return content;
		}
		else
		{
			LogManager.LogError( path + "  missing" );
		}
		return null;
	}
	
	private bool Checksum( byte[] source, string checksum )
	{
		string md5Value;
		using( System.Security.Cryptography.MD5 hasher = System.Security.Cryptography.MD5.Create() )
		{
			md5Value = TKEncrypt.GetMd5Hash( hasher, source );
		}
		// The comparison ignores case, so upper- and lower-case forms of the same digest match.
		return md5Value.ToLower().Equals( checksum.ToLower() );
	}
	
	private bool Checksum( string source, string checksum )
	{
		string md5Value;
		using( System.Security.Cryptography.MD5 hasher = System.Security.Cryptography.MD5.Create() )
		{
			md5Value = TKEncrypt.GetMd5Hash( hasher, source );
		}
		return md5Value.ToLower().Equals( checksum.ToLower() );
	}

	private void UnzipFile( string path )
	{
		LogManager.Log( "Unzip file: " + path );
		ZipStrings.CodePage = 0;
		string basePath = Path.GetFullPath( DataPath );
		using( ZipInputStream zipStream = new ZipInputStream( File.OpenRead( path ) ) )
		{
			ZipEntry theEntry;
			while( ( theEntry = zipStream.GetNextEntry() ) != null )
			{
				LogManager.Log( theEntry.Name );
				// Each entry resolves to a full path, and entries landing outside DataPath, such
				// as "../x", are skipped.
				string entryPath = Path.GetFullPath( DataPath + theEntry.Name );
				if( !entryPath.StartsWith( basePath, StringComparison.Ordinal ) )
				{
					LogManager.LogWarning( "Skip zip entry outside data path: " + theEntry.Name );
					continue;
				}
				string directoryName = Path.GetDirectoryName( theEntry.Name );
				string fileName = Path.GetFileName( theEntry.Name );
				if( directoryName.Length > 0 )
				{
					Directory.CreateDirectory( DataPath + directoryName );
				}
				// Entries without a file name only get their folder created.
				if( fileName != String.Empty )
				{
					using( FileStream streamWriter = File.Create( entryPath ) )
					{
						int size = 2048;
						byte[] data = new byte[2048];
						// Copies in 2048-byte chunks until Read returns 0 at the end of the entry.
						while( true )
						{
							size = zipStream.Read( data, 0, data.Length );
							if( size > 0 )
							{
								streamWriter.Write( data, 0, size );
							}
							else
							{
								break;
							}
						}
					}
				}
			}
		}
	}
}

public class WWWResData
{
	/// <summary>
	/// The last segment of url becomes the local file name, and checksum is the expected MD5
	/// string.
	/// </summary>
	public string url;
	public string checksum;
}
