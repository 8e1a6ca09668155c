namespace acre6
{
	class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		static void Main (string[] args)
		{
			// The using block disposes the window once Run returns.
			using (Window window = new Window ()) {
				window.Run ();
			}
		}
	}
}
