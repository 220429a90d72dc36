/*
 * Passes Get and Save for one model type straight to an injected repository and logs the type name
 * on each save; both are virtual so subclasses can extend them.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class BaseDataService<T> : IBaseDataService<T>
        where T : IRepo
	{
		protected IRepositoryService<T> _repositoryService;

		public BaseDataService(IRepositoryService<T> repositoryService)
		{
			_repositoryService = repositoryService;
		}

		public virtual T Get() {
			var model = _repositoryService.Get();
			return model;
		}

		public virtual void Save(T model) {
			Debug.Log("Saving " + typeof(T).Name);
			_repositoryService.Save(model);
		}
	}
}
