/*
 * Zenject installer that binds each service interface to one shared implementation per container.
 * There is one repository service for each of Players, Playlist and Game. These bindings are where
 * MasterScript's injected IGameService comes from.
 */
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace AssemblyCSharp
{
  public class SetupInstaller : MonoInstaller<SetupInstaller>
  {
    public override void InstallBindings()
    {
      // AsSingle means every consumer of the same interface in this container receives the same
      // instance.
      Container.Bind<IRepositoryService<Players>>().To<RepositoryService<Players>>().AsSingle();
      Container.Bind<IRepositoryService<Playlist>>().To<RepositoryService<Playlist>>().AsSingle();
      Container.Bind<IRepositoryService<Game>>().To<RepositoryService<Game>>().AsSingle();

      Container.Bind<IPlayersService>().To<PlayersService>().AsSingle();
      Container.Bind<IPlaylistService>().To<PlaylistService>().AsSingle();
      Container.Bind<ISongShotService>().To<SongShotService>().AsSingle();
      Container.Bind<ILifelineService>().To<LifelineService>().AsSingle();
      Container.Bind<IRoundService>().To<RoundService>().AsSingle();
      Container.Bind<IGameService>().To<GameService>().AsSingle();


      Container.Bind<IPlayService>().To<PlayService>().AsSingle();

      Container.Bind<ILanguageService>().To<LanguageService>().AsSingle();

      Debug.Log("IOC Container Bindings Installed");
    }
  }
}
