/*
 * Wraps a service object that is loaded at run time by type name in the static constructor, and
 * exposes it through IRenvelinSbmService as the single Current instance. Most members pass calls
 * straight to that dynamic entity. The list getters turn each returned item into a typed wrapper
 * such as FileFormat, SaveLocation, ScanAction or OcrLanguage, and give an empty list when the
 * entity's result is not enumerable. Document file formats are kept in an instance cache:
 * GetFileFormatsAsync refills it, LogoutAsync clears it and GetFileFormatsSyncWithCache can read
 * it instead of calling the entity. Login can fall back from the Renvelin source to the Local one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using EvdaRel.Common;
using EvdaRel.Model.SbmCommon.Interface;

namespace EvdaRel.Model.SbmCommon {
   public class SbmService : IRenvelinSbmService {
        private static readonly string LOGIN_FROM_RENVELIN = "Renvelin";
        private static readonly string LOGIN_FROM_LOCAL = "Local";
      private static readonly string SBMSERVICE_TYPENAME = "BRIVANIA.RenvelinSbmService";
      /// <summary>
      /// All instances share this object. Its members are resolved at run time, so a member the
      /// loaded object lacks fails only when it is called, with a runtime binder exception.
      /// </summary>
      private static dynamic _entity;
      private Func<string, string, bool> _exploreLocation;

      /// <summary>
      /// Runs once, before the type is first used. When the loader returns null, _current is never
      /// set and Current stays null, so callers have to check it before use.
      /// </summary>
      static SbmService() {
         Loader.DphsbmLoader loader = new Loader.DphsbmLoader( );
         _entity = loader.GetInstance( SBMSERVICE_TYPENAME );

         if ( _entity != null ) {
            _current = new SbmService( );
         }
      }

      private List<IFileFormat> _cacheDocumentFormatList = new List<IFileFormat>( );

      private static SbmService _current;
      public static SbmService Current {
         get { return _current; }
      }

      public bool SetLanguage( string lang ) {
         return _entity.SetLanguage( lang );
      }

      public string CymerelAccountName {
         get {
            return _entity.CymerelAccountName;
         }
      }

      public bool IsLogined {
         get {
            return _entity.IsLogined;
         }
      }

      public Task<bool> LoginAsync( string loginFrom, CancellationToken token ) {
         return _entity.LoginAsync( loginFrom, token );
      }

      public Task LogoutAsync( CancellationToken token ) {
         // Emptying the cache here means a later cached read does not return formats fetched
         // during the previous session.
         _cacheDocumentFormatList.Clear( );

         return _entity.LogoutAsync( token );
      }

      public bool ShowLoginDialog( Window window, CancellationToken token ) {
         return _entity.ShowLoginDialog( window, token );
      }

      public bool AccessToDdhPage( string pageType ) {
         return _entity.AccessToDdhPage( pageType );
      }

      public Task<IList<IFileFormat>> GetFileFormatsAsync( string type, CancellationToken token ) {

         // The cache is emptied at call time, before the task body runs. Until the returned task
         // finishes, a cached read finds it empty and falls through to a fresh fetch.
         if ( type == "Document" ) {
            this._cacheDocumentFormatList.Clear( );
         }

         // The task is created but not started here. It does nothing until it is started, so
         // callers must start it, or hand it to something that does, before waiting on it.
         return new Task<IList<IFileFormat>>( ( ) => {
            // A null or non-enumerable result from the entity gives an empty list rather than
            // null.
            IEnumerable pObj = TaskHelper.RunSync( _entity.GetFileFormatsAsync( type, token ), token ) as IEnumerable;
            if ( pObj != null ) {
               List<IFileFormat> formaList = new List<IFileFormat>( );
               FileFormat fileFormat;
               foreach ( var itemObject in pObj ) {
                  fileFormat = new FileFormat( itemObject );
                  formaList.Add( fileFormat );
                  if ( type == "Document" ) {
                     this._cacheDocumentFormatList.Add( fileFormat );
                  }
               }
               return formaList;
            }
            return new List<IFileFormat>( );
         } );
      }

      public Task<IList<ISaveLocation>> GetSaveLocationsAsync( string type, CancellationToken token ) {
         return new Task<IList<ISaveLocation>>( ( ) => {
            IEnumerable pObj = TaskHelper.RunSync( _entity.GetSaveLocationsAsync( type, token ), token ) as IEnumerable;
            if ( pObj != null ) {
               List<ISaveLocation> list = new List<ISaveLocation>( );
               foreach ( var itemObj in pObj ) {
                  // Each location gets AccessToDdhPage as a callback, so it reaches the entity's
                  // page access through this service.
                  list.Add( new SaveLocation( itemObj, this.AccessToDdhPage ) );
               }
               return list;
            }
            return new List<ISaveLocation>( );
         } );
      }

      public IList<IScanAction> GetActions( ) {
         IEnumerable pObj = _entity.GetActions( ) as IEnumerable;
         if ( pObj != null ) {
            List<IScanAction> actionList = new List<IScanAction>( );
            foreach ( var itemObj in pObj ) {
               actionList.Add( new ScanAction( itemObj ) );
            }

            return actionList;
         }

         return new List<IScanAction>( );
      }

      public IList<IOcrLanguage> GetOcrLanguages( ) {
         IEnumerable pObj = _entity.GetOcrLanguages( ) as IEnumerable;
         if ( pObj != null ) {
            List<IOcrLanguage> languageList = new List<IOcrLanguage>( );

            foreach ( var itemObj in pObj ) {
               languageList.Add( new OcrLanguage( itemObj ) );
            }

            return languageList;
         }

         return new List<IOcrLanguage>( );
      }

      public Task<bool> LoginAsync( CancellationToken token ) {
         return new Task<bool>( ( ) => {
            dynamic value = TaskHelper.RunSync(
                _entity.LoginAsync( LOGIN_FROM_RENVELIN, token )
                , token );

            // If the "Renvelin" sign-in returns false, it tries the "Local" source next with the same
            // token. The result is whichever the last attempt returned.
            if (!value) {
               value = TaskHelper.RunSync(
                    _entity.LoginAsync( LOGIN_FROM_LOCAL, token )
                    , token );
            }

            return (bool)value;
         } );
      }

      /// <summary>
      /// Makes a single Renvelin attempt with no Local fallback and returns the entity's task as it
      /// is. LoginAsync(token), by contrast, wraps both attempts in a new task that is not yet
      /// started.
      /// </summary>
      public Task<bool> LoginFromRenvelinAsync( CancellationToken token ) {
         return _entity.LoginAsync( LOGIN_FROM_RENVELIN, token );
      }

      public void SetExploreLocation( Func<string, string, bool> func ) {
         this._exploreLocation = func;
      }

      public IList<IFileFormat> GetFileFormatsSyncWithCache( string type,CancellationToken token,bool useCache) {
         // The cache is used only for "Document" when it is non-empty, because only
         // "Document" results are ever cached. ToList returns a copy, so callers cannot change the
         // cache.
         if (useCache && type == "Document" && this._cacheDocumentFormatList.Count != 0) {
            return this._cacheDocumentFormatList.ToList( );
         } else {
            // Otherwise the fetch goes through GetFileFormatsAsync and waits on it via
            // TaskHelper.RunSync. For Document, that call also clears and refills the cache.
            return TaskHelper.RunSync(
                this.GetFileFormatsAsync( type, token ),
                token
                );
         }
      }
   }
}
