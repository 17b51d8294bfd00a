/*
 * Maps one leaderboard row of the remote Bmob table to and from its stored fields. readFields and
 * write first let the base class handle its own fields, then copy the same four field names, so a
 * value written comes back under the same key.
 */
using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.response;
using cn.bmob.v3;
using UnityEngine;

public class BmobRank : BmobTable
{
    public BmobRank()
    {
    }

    public string userId { get; set; }

	public string restaurantName  { get; set; }

	public string rankKey;

	public BmobDouble count  { get; set; }

    public override void readFields(BmobInput input)
    {
        base.readFields(input);
        this.userId = input.getString("userId");
		this.restaurantName = input.getString("restaurantName");
		this.count = input.getDouble("count");
		this.rankKey = input.getString("rankKey");
    }

    public override void write(BmobOutput output, bool all)
    {
        base.write(output, all);

        output.Put("userId", this.userId);
		output.Put("restaurantName", this.restaurantName);
		output.Put("count", this.count);
		output.Put("rankKey", this.rankKey);
    }
}
