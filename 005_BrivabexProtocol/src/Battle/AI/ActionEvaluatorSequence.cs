/*
 * Picks one action per call from a fixed set of evaluators, measuring every new candidate against
 * the action chosen on the previous call. Evaluate first asks the evaluator behind the last
 * selection to rescore it, and a positive result becomes the baseline to beat. It then pools every
 * evaluator's FilterTargets results, sorts them by descending score, and offers only candidates
 * scoring above the baseline to EvaluateNew. The winner is kept in m_lastEvalation, so successive
 * calls share that state and depend on running in order.
 */
namespace Brivabex.Protocol.Battle.AI
{
    using System;
    using System.Collections.Generic;
    using Dvm;

    /// <summary>
    /// Serves as its own comparer so that m_evaluations sorts from highest to lowest score.
    /// </summary>
    internal class ActionEvaluatorSequence : DisposableObject, IComparer<ActionEvaluator.Evaluation>
    {
        private SimpleAgent m_agent;
        private ActionEvaluator[] m_evaluators;
        /// <summary>
        /// Reused on every call; it is cleared at the start of each pass before the evaluators
        /// refill it.
        /// </summary>
        private List<ActionEvaluator.Evaluation> m_evaluations = new List<ActionEvaluator.Evaluation>();
        /// <summary>
        /// Holds the selection from the previous call, or null when that call chose nothing; the
        /// next call rescores it unless ignoreLastAction is set.
        /// </summary>
        private ActionEvaluator.Evaluation? m_lastEvalation;

        public ActionEvaluatorSequence(SimpleAgent agent, params ActionEvaluator[] evaluators)
        {
            m_agent = agent;
            m_evaluators = evaluators;
        }

        protected override void DisposeManaged()
        {
            DisposableObject.SafeDispose<ActionEvaluator>(m_evaluators);
            base.DisposeManaged();
        }

        public bool Evaluate(SimpleObservation observation, bool ignoreLastAction, out IAction bestAction)
        {
            // Acts as the score to beat; while it is null the threshold is zero, so candidates
            // scoring zero or less are never tried.
            ActionEvaluator.Evaluation? lastSelectedEvaluation = null;

            if (ignoreLastAction == false)
            {
                if (m_lastEvalation != null)
                {
                    var nextScore = m_lastEvalation.Value.Evaluator.EvaluateContinue(observation, m_lastEvalation.Value);
                    // A score of zero or below drops the previous action, and new candidates then
                    // compete only against zero.
                    if (nextScore > 0)
                    {
                        // Keeps the original evaluator, target, action and time, and replaces only
                        // the score.
                        var nextEvaluation = new ActionEvaluator.Evaluation(m_lastEvalation.Value.Evaluator, m_lastEvalation.Value.Target, m_lastEvalation.Value.Action, nextScore, m_lastEvalation.Value.Time);
                        lastSelectedEvaluation = nextEvaluation;
                    }
                }
            }

            m_evaluations.Clear();
            for (int i = 0; i < m_evaluators.Length; ++i)
            {
                var evaluator = m_evaluators[i];
                var evaluations = evaluator.FilterTargets(observation);
                if (evaluations != null && evaluations.Count > 0)
                {
                    m_evaluations.AddRange(evaluations);
                }
            }

            // After this sort, once a candidate is accepted every later entry scores no higher, so
            // all of them fail the test below.
            m_evaluations.Sort(this);
            for (int i = 0; i < m_evaluations.Count; ++i)
            {
                var evaluation = m_evaluations[i];
                // Ties lose, because the candidate must strictly beat the baseline. Example:
                // continuing score 5, candidates 8, 5, 3: only 8 reaches EvaluateNew; whether or
                // not it returns an action, 5 and 3 are skipped.
                if (evaluation.Score <= (lastSelectedEvaluation?.Score ?? 0))
                {
                    // Debug output for rejected candidates is written only for the two chase
                    // evaluators.
                    if (DataConfig.AI.EnableDebug)
                    {
                        if (evaluation.Evaluator is RunningChaseEnemyAction.ChaseMouseEvaluator ||
                            evaluation.Evaluator is RollingChaseEnemyAction.Evaluator)
                        {
                            m_agent.Character.LogDebug("{0}ms: {1}, Evaluate {2}({3}) under {4}({5})",
                                m_agent.Character.Simulator.Time,
                                m_agent.Character,
                                evaluation.Evaluator,
                                evaluation.Score,
                                lastSelectedEvaluation?.Action,
                                lastSelectedEvaluation?.Score);
                        }
                    }
                    continue;
                }

                // A null result declines the candidate and leaves the baseline unchanged, so
                // lower-scored candidates still get their turn.
                var next = evaluation.Evaluator.EvaluateNew(observation, evaluation.Target);
                if (next != null)
                {
                    if (DataConfig.AI.EnableDebug)
                    {
                        m_agent.Character.LogDebug("{0}ms: {1}, Evaluate {2}({3}) over {4}({5})",
                            m_agent.Character.Simulator.Time,
                            m_agent.Character,
                            next,
                            evaluation.Score,
                            lastSelectedEvaluation?.Action,
                            lastSelectedEvaluation?.Score);
                    }
                    // Stores the candidate's filter score, not a rescore, as the new baseline.
                    lastSelectedEvaluation = new ActionEvaluator.Evaluation(evaluation.Evaluator, evaluation.Target, next, evaluation.Score, evaluation.Time);
                }
            }

            bestAction = lastSelectedEvaluation?.Action;
            // Stored even when null, so a pass that selects nothing also ends continuation on the
            // next call.
            m_lastEvalation = lastSelectedEvaluation;

            return bestAction != null;
        }

        /// <summary>
        /// Comparing y to x gives descending order. List.Sort is not stable, so candidates with
        /// equal scores end up in no fixed order.
        /// </summary>
        int IComparer<ActionEvaluator.Evaluation>.Compare(ActionEvaluator.Evaluation x, ActionEvaluator.Evaluation y)
        {
            return y.Score.CompareTo(x.Score);
        }
    }
}
