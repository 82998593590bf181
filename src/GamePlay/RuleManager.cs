/*
 * Keeps the battle's rules in the order they were added and forwards lifecycle and battle events
 * to each one in that order. Each rule's name and baseNode are set before its start runs.
 */
using System.Collections.Generic;

namespace GamePlay
{
    public class RuleManager
    {
        private ExtendList<Rule> _rules;
        /// <summary>
        /// Must be assigned before addRule is called, because each rule receives it just before its
        /// start runs.
        /// </summary>
        public BaseNode baseNode;

        public RuleManager()
        {
            _rules = new ExtendList<Rule>();
        }

        public Rule[] rules
        {
            get { return _rules.ToArray; }
        }

        public void addRule(Rule rule)
        {
            // Uses the runtime class name as the rule name, so two rules of the same class share a
            // name.
            addRule(rule, rule.GetType().Name);
        }

        public void addRule(Rule rule, string name)
        {
            rule.name = name;
            rule.baseNode = baseNode;
            // start runs before the rule joins the list, so it can use name and baseNode but gets
            // no forwarded events from inside its own start.
            rule.start();
            _rules.Add(rule);
        }

        public void updateBattleStatus(BattleStatus status)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.updateBattleStatus(status);
            }
        }

        public void update(float dt)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.update(dt);
            }
        }

        public void removeAllRules()
        {
            // Each rule is stopped before the list is cleared.
            foreach (var rule in _rules.ToArray)
            {
                rule.stop();
            }
            _rules.Clear();
        }

        /// <summary>
        /// Returns the first rule added with a matching name, or null when none match.
        /// </summary>
        public Rule getRuleByName(string name)
        {
            foreach (var rule in _rules.ToArray)
            {
                if (rule.name == name)
                {
                    return rule;
                }
            }
            return null;
        }

        public void completeCreateBoss(Boss boss)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.completeCreateBoss(boss);
            }
        }

        public void createBoss(Dictionary<string, object> userInfo)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.createBoss(userInfo);
            }
        }

        public void triggerMultiply(MultiplyRuleObject multiplyObj)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.triggerMultiply(multiplyObj);
            }
        }

        public void updateSpace(SpaceRuleUpdateObject obj)
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.updateSpace(obj);
            }
        }

        public void battleBegin()
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.battleBegin();
            }
        }

        public void eventStop()
        {
            foreach (var rule in _rules.ToArray)
            {
                rule.eventStop();
            }
        }
    }
 }
