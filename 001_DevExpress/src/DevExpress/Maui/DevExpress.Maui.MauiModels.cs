/*
 * Queues handler and image-source-service registrations made before MAUI's services exist, and
 * applies them at startup. Each class keeps a collection reference that stays null until its
 * Initializer runs. Until then, the TryAdd methods store type pairs in a dictionary. Initialize
 * resolves the collection, applies every stored pair and clears the dictionary. Later calls go
 * straight to the collection.
 */
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Hosting;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

namespace DevExpress.Maui
{
    internal static class DevExpressHandlers
    {        
        internal class Initializer : IMauiInitializeService
        {
            public void Initialize(IServiceProvider services)
            {
                // The collection is resolved only once, so repeated Initialize calls reuse it and
                // only apply whatever was queued since.
                if (HandlersCollection == null)
                    HandlersCollection = services.GetRequiredService<IMauiHandlersFactory>().GetCollection();
                foreach (var pair in PendingHandlers)
                    HandlersCollection.TryAddHandler(pair.Key, pair.Value);
                PendingHandlers.Clear();
            }
        }

        public static void TryAddHandler<TElement, THandler>()
            where TElement : IView
            where THandler : IViewHandler
        {
            // Pending entries are keyed by element type, so a second queued registration for the
            // same element replaces the first.
            if (HandlersCollection == null)
                PendingHandlers[typeof(TElement)] = typeof(THandler);
            else
                HandlersCollection.TryAddHandler<TElement, THandler>();
        }

        /// <summary>
        /// Null until Initialize runs; it decides between queueing and direct registration.
        /// </summary>
        static IMauiHandlersCollection HandlersCollection;
        static readonly Dictionary<Type, Type> PendingHandlers = new Dictionary<Type, Type>();
    }

    internal static class DevExpressServices
    {
        internal class Initializer : IMauiInitializeService
        {
            public void Initialize(IServiceProvider services)
            {
                if (ImageSourceServiceCollection == null)
                    ImageSourceServiceCollection = services.GetRequiredService<IImageSourceServiceCollection>();
                foreach (var pair in PendingImageSourceServices)
                {
                    // Closes IImageSourceService<> over the stored image-source type, giving the
                    // interface that TService implements per the generic constraint.
                    var iservice = typeof(IImageSourceService<>).MakeGenericType(pair.Key);
                    ImageSourceServiceCollection.AddSingleton(iservice, pair.Value);
                }
                PendingImageSourceServices.Clear();
            }
        }

        public static void TryAddImageSourceService<TImageSource, TService>()
             where TImageSource : IImageSource
             where TService : class, IImageSourceService<TImageSource>
        {
            // Keyed by image-source type, so a later queued service for the same type overwrites
            // the earlier one.
            if (ImageSourceServiceCollection == null)
                PendingImageSourceServices[typeof(TImageSource)] = typeof(TService);
            else
                ImageSourceServiceCollection.AddService<TImageSource, TService>();
        }

        static IImageSourceServiceCollection ImageSourceServiceCollection;
        static readonly Dictionary<Type, Type> PendingServices = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, Type> PendingImageSourceServices = new Dictionary<Type, Type>();
    }
}
