/*
 * Lets JavaScriptSerializer turn a JSON object into a DHDataJsonObject instead of a plain
 * dictionary when the requested type is object, which is how ProfileData gets its dynamic view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web.Script.Serialization;

namespace RENTAVEX.Controller.MyAction
{
    public class UserProfileConverter : JavaScriptConverter
    {
        public override object Deserialize( IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer )
        {
            if ( dictionary == null )
            {
                throw new ArgumentNullException( "dictionary" );
            }

            if ( type == typeof( object ) )
            {
                return new DHDataJsonObject( dictionary );
            }

            return null;
        }

        public override IDictionary<string, object> Serialize( object obj, JavaScriptSerializer serializer )
        {
            throw new NotImplementedException();
        }

        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                // Registering for object is what routes untyped deserialization, as in
                // ProfileData's Deserialize(dhData, typeof(object)), through this converter.
                return new ReadOnlyCollection<Type>( new List<Type>( new Type[] { typeof( object ) } ) );
            }
        }
    }
}
