/*
 * Name and score pair; the parameterless constructor gives "No match" with score 0, and ToString
 * prints "name; score".
 */
namespace GestureRecognizer {
	public class Result {
		public string Name {get; set;}
		public float Score {get; set;}
		
		public Result () {
			Name = "No match";
			Score = 0f;
		}

		public Result (string name, float score) {
			Name = name;
			Score = score;
		}
		
		public override string ToString () {
			return Name + "; " + Score;
		}
	}
}
