/*
 * Wraps a string-keyed dictionary, such as one produced by JSON deserialization, as a dynamic
 * object so callers can read and write keys as properties or indexes. Reads pass through
 * WrapResultObject, which wraps nested dictionaries when they are read, so chained access like
 * obj.a.b works without converting the whole tree first. The wrapper shares the dictionary it is
 * given, so property writes, InsertItems and RemoveItems change the caller's data, and ToString
 * serializes that same dictionary back to JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using TELRORIX.Common;

namespace RENTAVEX.Controller.MyAction
{
    public class DHDataJsonObject : DynamicObject
    {
        public DHDataJsonObject( IDictionary<string, object> dictionary )
        {
            if ( dictionary == null )
            {
                throw new ArgumentNullException( "dictionary" );
            }
            // The dictionary is kept by reference, not copied, so the wrapper and its source see
            // each other's changes.
            this._dictionary = dictionary;
        }

        public override string ToString()
        {
            var serializer = new JavaScriptSerializer();
            return serializer.Serialize( _dictionary );
        }

        public IDictionary<string, object> ToDictionary()
        {
            return this._dictionary;
        }    
	
        /// <summary>
        /// Appends to an ArrayList stored under key, creating an empty one when the key is absent;
        /// returns false without changing anything when the key holds a value that is not an
        /// ArrayList.
        /// </summary>
        public bool InsertItems( string key , object data )
        {
            object value;

            if (!this._dictionary.TryGetValue( key , out value ))
            {
                var dictList = new ArrayList();
                this._dictionary.Add( key , dictList );
                value = dictList;
            }
            var list = value as ArrayList;
            if (list != null)
            {
                // An ArrayList argument is spread into the list rather than nested: inserting
                // [1,2] into an existing [0] gives [0,1,2], not [0,[1,2]].
                if (data is ArrayList)
                {
                    foreach (object tmp in (data as ArrayList))
                    {
                        list.Add(tmp);
                    }
                }
                else
                    list.Add(data);

                return true;
            }

            return false;
        }

        public bool RemoveItems( string key, int index )
        {
            object value;

            if ( this._dictionary.TryGetValue( key, out value ) )
            {
                var list = value as ArrayList;
                if ( list != null )
                {
                    int total = list.Count;
                    // An index at or past Count leaves the list as it is, yet the method still
                    // returns true because the key held a list.
                    if ( total > 0 && index < total )
                    {
                        list.RemoveAt( index );
                    }

                    return true;
                }  
            }

            return false;
        }

        /// <summary>
        /// Removes by value: the first equal element of an ArrayList, or, for a
        /// Dictionary&lt;string, object&gt;, the entry whose key is value.ToString(). A null value
        /// removes nothing but still returns true when the key holds either collection.
        /// </summary>
        public bool RemoveItems( string key, object value )
        {
            object val;

            if ( this._dictionary.TryGetValue( key, out val ) )
            {
                var list = val as ArrayList;
                if ( list != null )
                {
                    if ( value != null )
                    {
                        if ( list.Contains( value ) )
                        {
                            list.Remove( value );
                        }
                    }

                    return true;
                }
                else
                {
                    // Only the concrete Dictionary<string, object> type is matched here; other
                    // IDictionary implementations fall through to false.
                    var dict = val as Dictionary<string, object>;
                    if (dict != null)
                    {
                        if ( value != null )
                        {
                            dict.Remove( value.ToString() );
                        }
                        return true;
                    }
                }
            }

            return false;
        }

        public override bool TryInvokeMember( InvokeMemberBinder binder, object[] args, out object result )
        {
            Type t = typeof( Dictionary<string, object> );
            try
            {
                // Dynamic method calls such as obj.ContainsKey("x") are forwarded by reflection to
                // the Dictionary<string, object> method of the same name, with the stored
                // dictionary as the target.
                result = t.InvokeMember( binder.Name, BindingFlags.InvokeMethod, null, _dictionary, args );

                return true;
            }
            catch ( Exception ex )
            {
                // Returning false after logging makes the runtime binder raise its own error at
                // the call site instead of yielding null.
                LogCtrl.WritelogError( ex );

                result = null;
                return false;
            }
        }

        public override bool TryGetMember( GetMemberBinder binder, out object result )
        {
            // Missing keys read as null instead of failing, so optional JSON fields can be checked
            // with a simple null test.
            if ( !this._dictionary.TryGetValue( binder.Name, out result ) )
            {
                //If the key is not found, return null
                result = null;
                return true;
            }

            result = WrapResultObject( result );

            return true;
        }

        public override bool TryGetIndex( GetIndexBinder binder, object[] indexes, out object result )
        {
            // Only the first index is used, converted to a string, so obj[5] and obj["5"] read the
            // same key; with no indexes the result is null.
            if ( indexes.Length > 0 )
            {
                if ( !this._dictionary.TryGetValue( indexes[0].ToString(), out result ) )
                {
                    result = null;
                    //If the key is not found, return null
                    return true;
                }

                result = WrapResultObject( result );
                return true;
            }

            result = null;
            return true;
        }

        public override bool TrySetMember( SetMemberBinder binder, object value )
        {
            _dictionary[ binder.Name ] = value;
            return true;
        }

        public override bool TrySetIndex( SetIndexBinder binder, object[] indexes, object value )
        {
            // Adds or replaces the entry keyed by the first index's string form, matching how
            // TryGetIndex reads it.
            if ( _dictionary.ContainsKey( indexes[ 0 ].ToString(  ) ) )
            {
                _dictionary[ indexes[ 0 ].ToString(  ) ] = value;
            }
            else
            {
                _dictionary.Add( indexes[ 0 ].ToString(  ), value );
            }
            
            return true;
        }

        /// <summary>
        /// Wrapping builds new objects on every read, while the stored values stay raw dictionaries
        /// and ArrayLists.
        /// </summary>
        private static object WrapResultObject( object result )
        {
            try
            {
                var dict = result as IDictionary<string, object>;
                if ( dict != null )
                {
                    return new DHDataJsonObject( dict );
                }
                else
                {
                    var list = result as ArrayList;
                    // An empty or missing list is returned unchanged. Otherwise the first element
                    // decides the shape: if it is a dictionary, every element is cast and wrapped;
                    // otherwise the elements are copied as they are. The result is a new List, so
                    // adding to it does not change the stored ArrayList, though wrapped elements
                    // still share their dictionaries.
                    if ( list != null && list.Count > 0 )
                    {
                        return list[0] is IDictionary<string, object>
                            ? new List<object>( list.Cast<IDictionary<string, object>>(  ).Select( x => new DHDataJsonObject( x ) ) )
                            : new List<object>( list.Cast<object>(  ) );
                    }  
                }
            }
            catch(Exception ex)
            {
                // If a later element is not a dictionary the cast throws; the error is logged and
                // the raw ArrayList is returned.
                LogCtrl.WritelogError( ex );
            }

            return result;
        }

        private IDictionary<string, object> _dictionary;
    }
}
