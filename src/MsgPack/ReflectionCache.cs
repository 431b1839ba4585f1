/*
 * Caches, for each type, a map from field names to FieldInfo, built by reflection the first time
 * the type is looked up. The static dictionary is shared, and every access to it is locked. Lookup
 * builds a missing entry outside the lock, so two threads may build entries for the same type at
 * once; the later write wins, and both entries hold the same data. RemoveCache and Clear force
 * entries to be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


namespace MsgPack
{
	public static class ReflectionCache
	{
		static Dictionary<Type, ReflectionCacheEntry> _cache;

		static ReflectionCache()
		{
			_cache = new Dictionary<Type, ReflectionCacheEntry>();
		}

		public static ReflectionCacheEntry Lookup( Type type )
		{
			ReflectionCacheEntry entry;
			lock ( _cache )
			{
				if ( _cache.TryGetValue( type, out entry ) )
					return entry;
			}

			entry = new ReflectionCacheEntry( type );

			lock ( _cache )
			{
				_cache[ type ] = entry;
			}

			return entry;
		}

		public static void RemoveCache( Type type )
		{
			lock ( _cache )
			{
				_cache.Remove( type );
			}
		}

		public static void Clear()
		{
			lock ( _cache )
			{
				_cache.Clear();
			}
		}
	}

	public class ReflectionCacheEntry
	{
		/// <summary>
		/// DeclaredOnly leaves out inherited fields, so a map covers only the fields declared on
		/// that exact type, both public and non-public.
		/// </summary>
		private const BindingFlags FieldBindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Instance;

		public IDictionary<string, FieldInfo> FieldMap { get; private set; }

		public ReflectionCacheEntry( Type t )
		{
			var fields = t.GetFields( FieldBindingFlags );
			var fieldMap = new Dictionary<string, FieldInfo>( fields.Length );
			for ( int i = 0; i < fields.Length; i++ )
			{
				var fi = fields[ i ];
				var name = fi.Name;
				// Compiler-generated auto-property backing fields have names such as
				// "<FieldMap>k__BackingField"; there '>' is at index 9, and Substring(1, 8) gives
				// "FieldMap".
				if ( name[ 0 ] == '<' )
				{
					int end;
					if ( ( end = name.IndexOf( '>' ) ) > 1 )
						name = name.Substring( 1, end - 1 );
				}

				// If two fields map to the same name, the later one in the GetFields order
				// replaces the earlier one.
				fieldMap[ name ] = fi;
			}

			this.FieldMap = fieldMap;
		}
	}
}
