/*
 * Generic Get and Save contract for an IRepo type, with the same shape as IBaseDataService.
 */
namespace AssemblyCSharp
{
		public interface IRepositoryService <T>where T : IRepo
		{
				T Get ();
				void Save (T obj);
		}
}
