/*
 * Carries a page number and page size as public, mutable, unchecked fields.
 */
namespace SeldaRel
{
	public class Pagination
	{
		public int Page;

		public int PageSize;

		public Pagination(int page, int size)
		{
			this.Page = page;
			this.PageSize = size;
		}
	}
}
