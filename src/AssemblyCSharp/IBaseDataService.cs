/*
 * Generic contract to load and to store one model of type T, where T is an IRepo.
 */
namespace AssemblyCSharp
{
	public interface IBaseDataService<T> where T : IRepo
	{
		T Get();
		void Save(T model);
	}
}
