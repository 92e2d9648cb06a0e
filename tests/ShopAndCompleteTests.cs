// scratch
using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopAndCompleteTests : GameTest {
	[Fact]
	public void Explore() {
		ToLevelSelection();
		Do("click Page1/0", "wait 5", "click OK");
		GameObject hero = GameObject.FindGameObjectWithTag("Player");
		GameObject mummy = Find("Level1(Clone)/Mummy");
		var pc = hero.GetComponent<PlayerController>();
		string log = "";
		for (int i = 0; i < 40; i++) {
			Do("wait 0.2");
			log += $"{i}: hero {hero.transform.position} mummy {(mummy != null && mummy.activeInHierarchy ? mummy.transform.position.ToString() + mummy.GetComponent<EnemyAI>().enemyHealth + mummy.transform.GetChild(0).GetComponent<Animation>().CurrentClip : "-")} hp {pc.getPlayerHealth()} kills {GameConstants.totalEnemiesKilledInCurrentLevel}\n";
			if (i == 20 || i == 26) { Do("click Hit", "stick 0 1", "wait 0.3", "stick 0 -1", "wait 0.3", "release"); }
		}
		System.IO.File.WriteAllText("/tmp/sc/log.txt", log + Printed());
	}
}
